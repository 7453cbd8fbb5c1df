/*
 * Shows the details of one gacha prize: its title, new mark, equipment details and the member who
 * came with it, if any. SetData sets every field and resets the member dialog settings and button
 * callbacks. Callers who need another member dialog title or ownership flag must set them through
 * the properties afterwards. The member detail button opens the character info dialog only when
 * the prize has a Unit. The center, positive and negative buttons invoke their delegate and then
 * always close the dialog. The button references come from the link callbacks and must exist
 * before SetData, because SetButtonStyle uses them without null checks.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ガシャ報酬詳細ダイアログクラスです.
/// </summary>
public class GachaRewardDetailDialog : AppDialogBase
{
	[DisplayName("タイトルラベル")]
	[SerializeField]
	private UILabel m_TitleLabel;

	[DisplayName("装備詳細表示(Link)")]
	[SerializeField]
	private CmnEquipDetailDisplay m_EquipDetailDisplay;

	[DisplayName("Newアイコンスプライト")]
	[SerializeField]
	private UISprite m_NewIconSprite;

	[DisplayName("SNSボタン(Link)")]
	[SerializeField]
	private CmnButtonSNS m_SnsButton;
	/// <summary>
	/// Read-only access to the linked SNS button, which SetData always hides.
	/// </summary>
	public CmnButtonSNS SnsButton { get { return m_SnsButton; } } 

	[BeginGroup("メンバー表示")]
	[DisplayName("メンバー表示オブジェクト")]
	[SerializeField]
	private GameObject m_MemberObject;

	[DisplayName("メンバー名ラベル")]
	[SerializeField]
	private UILabel m_MemberNameLabel;

	[EndGroup()]
	[DisplayName("メンバー詳細ボタン(Link)")]
	[SerializeField]
	private CmnDialogButton m_MemberDetailButton;

	[DisplayName("真ん中ボタン(Link)")]
	[BeginGroup("ボタン")]
	[SerializeField]
	private CmnDialogButton m_ButtonCenter;

	[DisplayName("ポジティブボタン(Link)")]
	[SerializeField]
	private CmnDialogButton m_ButtonPositive;

	[EndGroup()]
	[DisplayName("ネガティブボタン(Link)")]
	[SerializeField]
	private CmnDialogButton m_ButtonNegative;

    /** 取得アイテム情報 */
	private GachaPrizeData m_Data;
	/** メンバーダイアログタイトル */
	public string MemberDialogTitle { set { m_MemberDialogTitle = value; } }
	/// <summary>
	/// Title passed to the character info dialog. SetData resets it to text 50104.
	/// </summary>
	private string m_MemberDialogTitle;
	/** メンバーダイアログを開く際の自分IDの設定 自分IDの場合:true / 他人IDの場合:false */
	public bool MemberDialogIsMine { set { m_MemberDialogIsMine = value; } }
	/// <summary>
	/// Passed to the character info dialog as its ownership flag. SetData resets it to true.
	/// </summary>
	private bool m_MemberDialogIsMine;

	/** ボタンスタイル */
	private DialogButtonStyle m_ButtonStyle;
	private CommonDialog.OnButtonClickDelegate m_ButtonCenterClickDelegate;
	private CommonDialog.OnButtonClickDelegate m_ButtonPositiveClickDelegate;
	private CommonDialog.OnButtonClickDelegate m_ButtonNegativeClickDelegate;

	/// <summary>
	/// 取得報酬情報をセット
	/// </summary>
	/// <param name="_title">タイトル</param>
	/// <param name="_prize">取得報酬情報</param>
	/// <param name="center_callback">真ん中ボタン押下時処理</param>
	public void SetData(string _title, GachaPrizeData _prize ,CommonDialog.OnButtonClickDelegate center_callback = null)
	{
		// A null prize returns before any state changes, so the dialog keeps its earlier data and
		// buttons.
		if(_prize == null) 
		{
			return;
		}
		m_Data = _prize;
		m_MemberDialogTitle = TextData.GetText(50104);
		m_MemberDialogIsMine = true;
		// Only the center callback comes from the caller. The other two are cleared so stale
		// handlers cannot run.
		m_ButtonCenterClickDelegate = center_callback;
		m_ButtonPositiveClickDelegate = null;
		m_ButtonNegativeClickDelegate = null;

		// タイトル
		if(m_TitleLabel != null)
		{
			m_TitleLabel.SafeText(_title);
		}

		// Newアイコン
		if(m_NewIconSprite != null) 
		{
			// Uses Equip without a check, so every prize passed here must carry equipment data.
			m_NewIconSprite.gameObject.SafeActive(m_Data.Equip.InventoryData.is_firstget);
		}

		// 装備詳細
		if(m_EquipDetailDisplay != null) 
		{
			m_EquipDetailDisplay.SetData(m_Data.Equip);
		}

		// メンバー名
		if(m_Data.Unit != null) 
		{
			if(m_MemberNameLabel != null) 
			{
				// Text 90601 is formatted with "Default" and the unit name. Without a unit, text
				// 90602 stands in as the name.
				m_MemberNameLabel.SafeText(TextData.GetText(90601 , "Default", m_Data.Unit.Master.name));
			}

			if(m_MemberDetailButton != null) 
			{
				// The detail button looks active only when a unit exists and shows the Disable
				// category otherwise.
				m_MemberDetailButton.Category = DialogButtonCategory.Positive;
			}
		}
		else 
		{
			if(m_MemberNameLabel != null) 
			{
				m_MemberNameLabel.SafeText(TextData.GetText(90601 , "Default", TextData.GetText(90602)));
			}

			if(m_MemberDetailButton != null) 
			{
				m_MemberDetailButton.Category = DialogButtonCategory.Disable;
			}
		}

		if(m_SnsButton != null) 
		{
			// 生成禁止
			m_SnsButton.gameObject.SafeActive(false);
		}

		// Close style leaves only the center button visible. Its label is text 20004, and the
		// caller's callback is kept.
		SetButtonStyle(DialogButtonStyle.Close);

		// ボタンのラベルの設定
		SetCenterButton(DialogButtonCategory.Neutral, TextData.GetText(20004), m_ButtonCenterClickDelegate);
	}

	/// <summary>
	/// ボタンのスタイルを決定
	/// </summary>
	/// <param name="_style">ボタンスタイル</param>
	public void SetButtonStyle(DialogButtonStyle _style)
	{
		m_ButtonStyle = _style;

		// All three buttons are hidden first, then the chosen style shows its set. Any style
		// without a case leaves all of them hidden.
		m_ButtonCenter.gameObject.SafeActive(false);
		m_ButtonPositive.gameObject.SafeActive(false);
		m_ButtonNegative.gameObject.SafeActive(false);
		
		switch(m_ButtonStyle)
		{
			case DialogButtonStyle.YesNo:
				m_ButtonPositive.gameObject.SafeActive(true);
				m_ButtonNegative.gameObject.SafeActive(true);
			break;

			case DialogButtonStyle.OK:
			case DialogButtonStyle.Close:
				m_ButtonCenter.gameObject.SafeActive(true);
			break;
		}
	}

	/// <summary>
	/// ボタンの情報をセット
	/// </summary>
	/// <param name="_category">ボタンカテゴリ</param>
	/// <param name="_text">ボタンテキスト</param>
	/// <param name="_callback">ボタン押下時ハンドラ</param>
	public void SetCenterButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{	
		if(m_ButtonCenter != null)
		{
			m_ButtonCenter.Category = _category;
			m_ButtonCenter.Label = _text;
		}
		// The callback is stored even when the center button is not linked.
		m_ButtonCenterClickDelegate = _callback;
	}

	/// <summary>
	/// ボタンの情報をセット
	/// </summary>
	/// <param name="_category">ボタンカテゴリ</param>
	/// <param name="_text">ボタンテキスト</param>
	/// <param name="_callback">ボタン押下時ハンドラ</param>
	public void SetPositiveButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if(m_ButtonPositive != null)
		{
			m_ButtonPositive.Category = _category;
			m_ButtonPositive.Label = _text;
		}
		m_ButtonPositiveClickDelegate = _callback;
	}

	/// <summary>
	/// ボタンの情報をセット
	/// </summary>
	/// <param name="_category">ボタンカテゴリ</param>
	/// <param name="_text">ボタンテキスト</param>
	/// <param name="_callback">ボタン押下時ハンドラ</param>
	public void SetNegativeButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if(m_ButtonNegative != null)
		{
			m_ButtonNegative.Category = _category;
			m_ButtonNegative.Label = _text;
		}
		m_ButtonNegativeClickDelegate = _callback;
	}

	#region リンク関数
	/// <summary>
	/// メンバー詳細ボタン押下処理
	/// </summary>
	public void OnClickButtonMemberDetail()
	{
		// Does nothing for prizes without a unit. This check is what keeps the button idle, apart
		// from its Disable look.
		if(m_Data.Unit != null) 
		{
			// Uses the title and ownership flag as last set by SetData or by the properties.
			AppSceneBase.CommonMenuManager.OpenCharaInfoDialog(m_MemberDialogTitle, m_Data.Unit, m_MemberDialogIsMine, true);
		}
	}

	/// <summary>
	/// 真ん中ボタン押下処理
	/// </summary>
	public void OnClickButtonCenter()
	{
		if(m_ButtonCenterClickDelegate != null)
		{
			// Center and positive report OK, and negative reports Cancel. The dialog closes after
			// the callback whether or not one was set.
			m_ButtonCenterClickDelegate.Invoke(DialogResult.OK);
		}
		Close();
	}

	/// <summary>
	/// ポジティブボタン押下処理
	/// </summary>
	public void OnClickButtonPositive()
	{
		if(m_ButtonPositiveClickDelegate != null)
		{
			m_ButtonPositiveClickDelegate.Invoke(DialogResult.OK);
		}
		Close();
	}

	/// <summary>
	/// ネガティブボタン押下処理
	/// </summary>
	public void OnClickButtonNegative()
	{
		if(m_ButtonNegativeClickDelegate != null)
		{
			m_ButtonNegativeClickDelegate.Invoke(DialogResult.Cancel);
		}
		Close();
	}

	/// <summary>
	/// 装備詳細表示の作成
	/// </summary>
	public void OnCreateEquipDetailDisplay(LinkPrefab linkPrefab, GameObject create)
	{
		m_EquipDetailDisplay = create.GetComponent<CmnEquipDetailDisplay>();
	}

	/// <summary>
	/// SNSボタンの作成
	/// </summary>
	public void OnCreateSnsButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_SnsButton = create.GetComponent<CmnButtonSNS>();
	}

	/// <summary>
	/// メンバー詳細ボタンの作成
	/// </summary>
	public void OnCreateMemberDetailButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_MemberDetailButton = create.GetComponent<CmnDialogButton>();
		// The label is set once, when the button is created, and SetData changes only its
		// category.
		m_MemberDetailButton.Label =  TextData.GetText(90603);
	}

	/// <summary>
	/// 真ん中ボタンの作成
	/// </summary>
	public void OnCreateCenterButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonCenter = create.GetComponent<CmnDialogButton>();
	}

	/// <summary>
	/// ポジティブボタンの作成
	/// </summary>
	public void OnCreatePositiveButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonPositive = create.GetComponent<CmnDialogButton>();
	}

	/// <summary>
	/// ネガティブボタンの作成
	/// </summary>
	public void OnCreateNegativeButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonNegative = create.GetComponent<CmnDialogButton>();
	}
	
	#endregion
}
