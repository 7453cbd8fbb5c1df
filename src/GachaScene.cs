/*
 * Runs the gacha scene: it loads the groups from the init response, routes menu and dialog IDs to
 * the menu manager, and sends the play and rate requests. Screens pass state through the static
 * Param. The top screen sets select_group, the play response fills prize_list, detail_prize and
 * one_chance, and the movie, result and reward screens read them. A play starts from the GachaFree
 * or GachaCharge menu or from the payment dialog, runs StartRequestPlayGacha, and opens GachaMovie
 * when the response arrives. Closing a result with OK on a paid gacha opens payment selection
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using VelveRix;


public class GachaScene : AppSceneBase
{
	//=========================================================================
	// 定数/列挙型
	//=========================================================================
	public enum MenuType
	{
		GachaTop,
		GachaFree,
		GachaCharge,
		GachaMovie,
		GachaMovieResult,

		DialogPaymentSelect,
		DialogResultList,
		DialogResultDetail,
		DialogRewardListDialog,
		DialogRewardDetailDialog,
	}

	//-------------------------------------------------------------------------
	// 外部値設定用クラス
	//-------------------------------------------------------------------------
	public class	GachaSceneParam : SceneControlParam
	{
		// ガチャトップで指定されたガチャグループ
		public GachaGroupData			select_group = null;
		
		//-------------------------------------------------------------
		// ボタンコントローラー用
		// ガチャトップで指定されたガチャデータ
		public GachaData				select_gacha = null;
		
		// ガチャトップで指定された支払い方法データ
		public PaymentData				select_payment = null;
		

		// ガチャのレスポンスで返ってきた抽選データ
		public GachaPrizeData[]			prize_list   = null;
		
		// ガチャのレスポンスで返ってきた景品詳細
		public GachaPrizeData			detail_prize = null;

		// ガチャのレスポンスで返ってきた、ガチャ演出スキップフラグ
		public bool						one_chance;	
		
		// レアリティ確率テーブルID
		public int						rarity_table_id;

		// 設定する確率
		public Dictionary<int, GachaRateInfoGroup[]>
										rate_info_list;


	}	
	
	
	//=========================================================================
	// メンバ変数
	//=========================================================================
	private GachaGroupData[]	m_GachaGroupDataList = null;


	//=========================================================================
	// プロパティ
	//=========================================================================
	public static new GachaSceneParam	Param
	{
		// Casts the shared CtrlParam, which this scene creates as a GachaSceneParam in
		// CreateSceneControlParam.
		get { return ( GachaSceneParam )CtrlParam; }
		set { CtrlParam = value; }
	}
	
	public new GachaMenuManager	MenuManager			{ get { return ( GachaMenuManager )m_MenuManager; } }
	public GachaGroupData[]		GachaGroupDataList	{ get { return m_GachaGroupDataList; } }
	

// 独自オーバーライド (AppSceneBase) //////////////////////////////////////////////////////////////////////////////
	protected override MenuManager CreateMenuManager()
	{ return new GachaMenuManager(); }
	
	protected override SceneControlParam CreateSceneControlParam()
	{ return new GachaSceneParam(); }
	
	protected override IEnumerator Initialize()
	{
		// 初期化データを取得
		ResponseData_GachaInit init_data = Param.initResponseData as ResponseData_GachaInit;
		// The group list comes from the init response and is later passed unchanged to the top
		// menu.
		m_GachaGroupDataList = init_data.m_GachaData;
		
		// 確率情報
		Param.rate_info_list = new Dictionary<int, GachaRateInfoGroup[]>();
		
		TutorialManager.Initialize( RuntimeData.UserID );
		// When the tutorial's next progress value is 5, the ADV data is loaded during init and
		// OnFadeIn plays the tutorial ADV after the fade-in.
		if ( TutorialManager.GetNextProgress() == 5 ) {
			yield return AdvManager.Load();
			SceneManager.PostFadeCallback.Add( OnFadeIn );
		}

		yield break;
	}

	private void OnFadeIn( SceneEventArgs args ) {
		StartCoroutine( PlayAdv( "tu_gacha" ) );
	}
	
	protected override bool OpenMenuCore( int menuID ) {
		switch ( ( MenuType )menuID ) {
			case MenuType.GachaTop :
				GlobalMenu.SetStyle( GlobalMenu.Style.Both );
				MenuManager.OpenGachaTop( m_GachaGroupDataList );
				break;
			
			case MenuType.GachaFree :
				GlobalMenu.SetStyle( GlobalMenu.Style.Both );
				MenuManager.OpenGachaFree( Param.select_group, StartRequestPlayGacha ); 
				break;
			
			case MenuType.GachaCharge :
				GlobalMenu.SetStyle( GlobalMenu.Style.Both );
				MenuManager.OpenGachaCharge( Param.select_group, StartRequestPlayGacha ); 
				break;
			
			case MenuType.GachaMovie :
				// The movie runs with the Android back button turned off and no global menu.
				IsAndroidBackButton = false;
				GlobalMenu.SetStyle( GlobalMenu.Style.None );
				MenuManager.OpenGachaMovie( Param.prize_list, Param.select_gacha.IsFree );
				break;

			case MenuType.GachaMovieResult :
				GlobalMenu.SetStyle( GlobalMenu.Style.None );
				MenuManager.OpenGachaMovieResult( Param.prize_list, Param.select_gacha.IsFree );
				break;
			
			default :
				return false;
		}
		
		return true;
	}
	
	protected override bool OpenDialogCore( int menuID ) {
		switch ( ( MenuType )menuID ) {
			case MenuType.DialogPaymentSelect :
				MenuManager.OpenPaymentSelect( Param.select_gacha,
					( current_type, select_data )=>
				{
					Param.select_payment = select_data.customData as PaymentData;
					StartRequestPlayGacha();
				});
				break;
			
			case MenuType.DialogResultList :
				MenuManager.OpenResultList( Param.prize_list, OnCloseResultDialog, Param.one_chance );
				break;
			
			case MenuType.DialogResultDetail :
				MenuManager.OpenResultDetail( Param.detail_prize, OnCloseResultDialog, Param.one_chance );
				break;
			
			case MenuType.DialogRewardListDialog :
				// The odds of a rarity table are asked for once and kept for the scene.
				if ( !Param.rate_info_list.ContainsKey( Param.rarity_table_id ) ) {
					RequestData_GachaGetRate rate_req = new RequestData_GachaGetRate();
					rate_req.rarity_table_id = Param.rarity_table_id;
					// The handler stores the list under the ID copied into the request and then
					// opens the dialog. Nothing opens until the response arrives, and the break
					// skips the cached path.
					AppHttpRequest.Send<ResponseData_GachaGetRate>( APINames.GACHA_GETRATE, rate_req, ( response ) => {
						Param.rate_info_list[ rate_req.rarity_table_id ] = response.rate_info_list;
						MenuManager.OpenRewardListDialog( response.rate_info_list );
					} );
					break;
				}
				// Cached path: the same array object is passed again, and the reward list dialog
				// sorts it in place.
				MenuManager.OpenRewardListDialog( Param.rate_info_list[ Param.rarity_table_id ] );
				break;

			case MenuType.DialogRewardDetailDialog:
				MenuManager.OpenRewardDetailDialog( TextData.GetText( 90600 ),
					Param.detail_prize, TextData.GetText( 50100 ),
					false
				);
				break;

			default :
				return false;
		}
		
		return true;
	}
	
	// ##### Request

	// ガチャプレイリクエスト発行
	private void StartRequestPlayGacha() {
		StartCoroutine( this.RequestPlayGacha() );
	}

	private IEnumerator RequestPlayGacha()
	{
		RequestData_GachaPlayGacha req = new RequestData_GachaPlayGacha();
		// The request reads select_group, select_gacha and select_payment, so earlier screens must
		// have set all three.
		req.gacha_schedule_id = Param.select_group.GroupMaster.gacha_schedule_id;
		req.gacha_id = Param.select_gacha.Master.gacha_id;
		req.payment_id = Param.select_payment.Master.payment_id;
		
		yield return AppHttpRequest.Send<ResponseData_GachaPlayGacha>
			( APINames.GACHA_PLAYGACHA, req,
				delegate( ResponseData_GachaPlayGacha response ) {
					Param.prize_list = response.m_PrizeDataList;
					Param.detail_prize = Param.prize_list[ 0 ];	// ★一旦1件目に
					Param.one_chance = response.one_chance;
					Param.select_payment.PaymentCount = response.payment_count;

					// A balance is updated only when the item ID is non-zero. The currency found
					// from the ID decides which RuntimeData total is overwritten with num; other
					// currency types change nothing.
					if ( response.payment_item != null && response.payment_item.item_id != 0 ) {
						// 支払い方法にチャージされている場合、手持ち無償石、デコポイント、有償石はガチャトップ遷移時に最新情報を所持している
						// 一貫系か単一しか支払いできない為、アイテムIDで対象者を判定して情報を更新
						CurrencyType curret_type = AppUtil.getCurrencyTypeFromItemId( response.payment_item.item_id );
						switch ( curret_type ) {
							case CurrencyType.GameMoney:
								RuntimeData.GameMoney = response.payment_item.num;
								break;
							case CurrencyType.FreeVMoney:
								RuntimeData.FreeVMoney = response.payment_item.num;
								break;
							case CurrencyType.ChargeVMoney:
								RuntimeData.ChargeVMoney = response.payment_item.num;
								break;
						}
					}

					// The movie menu opens only inside the success handler, after Param holds the
					// new prizes.
					AppSceneBase.OpenMenu(( int )GachaScene.MenuType.GachaMovie);
				},
				null,
				null
			);
	}
	
	/// <summary>
	/// OK on a paid gacha goes straight back to payment selection for another pull. Any other
	/// result, or a free gacha, returns to the previous menu.
	/// </summary>
	public void OnCloseResultDialog( DialogResult result ) {
		if ( result == DialogResult.OK && Param.select_gacha.IsFree == false ) {
			OpenDialog(( int )GachaScene.MenuType.DialogPaymentSelect);
		} else {
			BackMenu();
		}
	}

	// ADVの再生を待つ
	public IEnumerator PlayAdv(string _name) {
		// Starts the named ADV, then waits one frame at a time until the manager reports that it
		// has stopped playing.
		AdvManager mng = DWBehaviour<AdvManager>.Instance as AdvManager;
		yield return StartCoroutine(mng.Play(_name, false));
		while(mng.isPlaying) yield return null;
	}

}
