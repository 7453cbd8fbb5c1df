/*
 * Drives the title top menu. Awake fills the app version label, OnEnable shows the inquiry user
 * code only when a user ID is known, and a link callback hides created objects for users without
 * an ID. For known users, the start button sends a resource update check and may record the
 * returned tutorial progress locally. It then opens the download confirmation or storage shortage
 * dialog, or moves toward the home scene. Users without an ID get the transfer code dialog
 * instead; the remaining buttons open dialogs by TitleScene.MenuType ID.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// タイトルトップ操作クラス.
/// </summary>
public class TitleTopController : AppMenuBase
{
	//--------------------------------------------------------------------------------
	// 変数定義
	//--------------------------------------------------------------------------------
	/// <summary>お問い合わせIDラベル</summary>
	[SerializeField,DisplayName("お問い合わせIDラベル")]
	private UILabel	m_LabelUserCode = null;
	/// <summary>アプリバージョンラベル</summary>
	[SerializeField,DisplayName("アプリバージョンラベル")]
	private UILabel m_LabelAppVersion = null;

	[SerializeField, DisplayName("下部ボタンGrid")]
	private UIGrid m_BottomButtonGrid = null;

	//================================================================================
	// UnityMessage
	//================================================================================
	/// <summary>
	/// Awake時処理.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_LabelAppVersion.SafeText( TextData.GetText( 120501, ApplicationSetting.Version ) );
	}
	void Start()
	{
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();

		if( null != m_LabelUserCode )
		{
			// A user ID of zero or below means no server login has happened yet, so the code label
			// is hidden.
			if( 0 >= RuntimeData.UserID )
			{
				// SDからのデータ吸出し時点では、IDが取れず、サーバー通信をしていない状態
				// お問い合わせコードIDが結び付けられていない＝引継ぎをしていない状態
				m_LabelUserCode.gameObject.SetActive( false );
			}
			else
			{
				// SDからのデータ吸出し時点で、IDが取れていれば通信を経ているので引継ぎ済
				m_LabelUserCode.text = TextData.GetText( 120500, RuntimeData.UserCode );
			}
		}
	}

	/// <summary>
	/// バナー画像生成時に反映するアンカーを調整する（未登録の場合は非参加状態なので非表示にする）.
	/// </summary>
	/// <param name="create"></param>
	void OnCreateLinkHideButton( LinkPrefab linkPrefab, GameObject create )
	{
		if( 0 >= RuntimeData.UserID )
		{
			// Uses the same zero-or-below rule as OnEnable: the linked object stays visible only
			// for users with an ID.
			create.SafeActive( false );
		}
	}

	/// <summary>
	/// 開始ボタンを押下
	/// </summary>
	private void OnButtonClick()
	{
		// 	ゲーム情報ダウンロードの要否チェック
		//	  → アプリバージョン（StringValueType.ASSET_CACHE_VERSION）
		if( 0 < RuntimeData.UserID )
		{
			AppHttpRequest.Send<ResponseData_TitleCheckResourceUpdate>
			(
				APINames.TITLE_CHECKRESOURCEUPDATE,
				new RequestData_TitleCheckResourceUpdate(),
				( ResponseData_TitleCheckResourceUpdate response )=>
				{
					// A server progress of 0 leaves the local tutorial data untouched; any other
					// value is saved locally only, because false skips the server request.
					if( response.tutorial_progress != 0 )
					{
						TutorialManager.Initialize( RuntimeData.UserID );
						StartCoroutine( TutorialManager.SaveProgress( response.tutorial_progress, false ) );
					}

					// Either the server's update flag or the stale local cache detected in
					// TitleScene.Initialize forces the download confirmation.
					if( response.require_update || !TitleScene.Param.validCacheExist )
					{
						//--------------------
						// アップデート必要な場合
						//--------------------
						AppSceneBase.OpenDialog( (int)TitleScene.MenuType.DownloadConfirm );
					}
					else if( ( NativeAccessor.GetInternalStorageFreeSize() ) < ( 100*1024 ) )//内部ストレージの空き容量
					{
						// Reached when NativeAccessor reports less than 100*1024 (102400) free.
						// For example, 90000 opens the shortage dialog and 200000 goes home.
						AppSceneBase.OpenDialog( (int)TitleScene.MenuType.StorageShortage );
					}
					else
					{
						//--------------------
						// トップ画面へ遷移
						//--------------------
						// ※今回は要ダウンロード→ダウンロード完了後のフェードアウト完了後に呼んでいる箇所に移管
						TitleScene.GotoHomeScene();
					}
				},
				( int errorCode, ResponseData_TitleCheckResourceUpdate response )=>
				{
					// Error 100001 stores the error response in Param so the maintenance dialog
					// can show its message, then returns true; every other code returns false.
					if( errorCode == 100001 )
					{
						TitleScene.Param.initResponseData = response;
						AppSceneBase.OpenDialog( (int)TitleScene.MenuType.Maintenace ); // メンテナンスダイアログ
						return true;
					}
					return false;
				}
			);
		}
		else
		{
			// Users without an ID must enter a transfer code; after a successful transfer,
			// TitleScene moves on to the download scene.
			AppSceneBase.OpenDialog( (int)TitleScene.MenuType.Transfer );
		}
	}

	//================================================================================
	// タッチイベント
	//================================================================================
	public void	OnButtonClickClearCache()
	{
		AppSceneBase.OpenDialog( (int)TitleScene.MenuType.CacheClearConfirm );
	}
	
	public void	OnButtonClickSupport()
	{
		AppSceneBase.OpenDialog( (int)TitleScene.MenuType.Support );
	}
	
	public void	OnButtonClickTransfarCode()
	{
		AppSceneBase.OpenDialog( (int)TitleScene.MenuType.TransfarConfirm );
	}

	public void OnButtonClickInfomation()
	{
		// お知らせはダイレクトで開く
		AppSceneBase.OpenDialog( (int)TitleScene.MenuType.Infomation );
	}
}
