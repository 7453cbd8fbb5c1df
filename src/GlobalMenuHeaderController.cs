/*
 * Keeps the global menu header in step with the player's runtime data. Awake writes the fixed
 * label texts, registers change callbacks with RuntimeValue, and runs each callback once so the
 * header starts in sync. After that, the affiliation sprite, stamina gauge, stamina labels and
 * shard objects are redrawn only when those callbacks fire. OnDestroy removes exactly the
 * callbacks that Awake added. Update calls RuntimeData.UpdateStamina every frame, and the click
 * handlers toggle the full-recovery label and open the purchase list.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// グローバルメニューヘッダ
/// </summary>
public class GlobalMenuHeaderController : DWBehaviour {
	// ------------------------------------
	// serialize members
	// ------------------------------------
	/** ユーザ名ラベル */
	[DisplayName("ユーザ名")]
	[SerializeField][BeginGroup("Label")]
	private UILabel m_LabelUserName = null;
	/** ゲームマネーラベル */
	[DisplayName("ゲームマネー")]
	[SerializeField]
	private UILabel m_LabelGameMoney = null;
	/** 無料V石ラベル */
	[DisplayName("無料石")]
	[SerializeField]
	private UILabel m_LabelFreeVMoney = null;
	/** 課金V石ラベル */
	[DisplayName("課金石")]
	[SerializeField]
	private UILabel m_LabelChargeVMoney = null;
	/** スタミナ現在値ラベル */
	[DisplayName("スタミナ現在値")]
	[SerializeField]
	private UILabel m_LabelStaminaCurrent = null;
	/** スタミナ現在値ラベル(MAX値超え時) */
	[DisplayName("スタミナ現在値(最大値超え時)")]
	[SerializeField]
	private UILabel m_LabelStaminaCurrentOver = null;
	/** スタミナ最大値ラベル */
	[DisplayName("スタミナ最大値")]
	[SerializeField]
	private UILabel m_LabelStaminaMax = null;
	/** スタミナ回復残り時間ラベル */
	[DisplayName("残りスタミナ回復時間")]
	[SerializeField]
	private UILabel m_LabelStaminaRecover = null;
	/** ～で全回復ラベル */
	[DisplayName("～で全回復")]
	[SerializeField]
	private UILabel m_LabelAllRecover = null;
	/** スタミナ回復時間表示オブジェクト */
	[DisplayName("スタミナ回復時間表示オブジェクト")]
	[SerializeField]
	private GameObject m_ObjStaminaRecoverRoot = null;
	/** メニュータイトルラベル */
	[DisplayName("メニュータイトル")]
	[SerializeField][EndGroup]
	private UILabel m_LabelMenuTitle = null;
	/** 所属国スプライト */
	[DisplayName("所属国スプライト")]
	[SerializeField][DrawSeparator(false)]
	private UISprite m_SpriteBelonging = null;
	/** ランクスプライト */
	[DisplayName("ランクスプライト")]
	[SerializeField]
	private UISprite m_SpriteRank = null;
	/** スタミナゲージ */
	[DisplayName("スタミナゲージ")]
	[SerializeField]
	private UISlider m_SliderStamina = null;
	/** スタミナの欠片オブジェクト */
	[DisplayName("スタミナの欠片オブジェクト")]
	[SerializeField][Tooltip("配列のインデックスが小さい方から表示されます")]
	private GameObject[] m_ObjStaminaShard = null;
	/** 背景テクスチャ */
	[DisplayName("背景テクスチャ")]
	[SerializeField]
	private UITexture m_TextureBackground = null;


	// ------------------------------------
	// public accessor
	// ------------------------------------
	/** メニュータイトルをセット */
	public string MenuTitle
	{
		// The getter returns an empty string when no title label is assigned, so reading the title
		// never touches a null label.
		get { return (null != m_LabelMenuTitle)? m_LabelMenuTitle.text : string.Empty; }
		set { m_LabelMenuTitle.SafeText(value); }
	}


	// ------------------------------------
	// implement DWBehaviour members
	// ------------------------------------
	/** 生成 */
	private void Awake()
	{
		// 静的なテキストをセット
		m_LabelUserName.SafeText(VelveRix.ReplaceLabel.GetKeyword("UserName"));
		m_LabelGameMoney.SafeText(VelveRix.ReplaceLabel.GetKeyword("GameMoney"));
		m_LabelFreeVMoney.SafeText(VelveRix.ReplaceLabel.GetKeyword("FreeVMoney"));
		m_LabelChargeVMoney.SafeText(VelveRix.ReplaceLabel.GetKeyword("ChargeVMoney"));
		// The normal and over-max labels get the same keyword; OnStaminaChanged decides which of
		// the two is visible.
		m_LabelStaminaCurrent.SafeText(VelveRix.ReplaceLabel.GetKeyword("CurrentStamina"));
		m_LabelStaminaCurrentOver.SafeText(VelveRix.ReplaceLabel.GetKeyword("CurrentStamina"));
		m_LabelStaminaMax.SafeText(VelveRix.ReplaceLabel.GetKeyword("MaxStamina"));
		m_LabelStaminaRecover.SafeText(VelveRix.ReplaceLabel.GetKeyword("RemainStaminaRecoverTime"));

		// 値が変わった時のイベントを設定
		RuntimeValue.AddChanged(11, OnBelongingChanged);
		// Two keys are routed to the same handler because the gauge and label choice depend on
		// both the current and the maximum stamina.
		RuntimeValue.AddChanged(6, OnStaminaChanged);
		RuntimeValue.AddChanged(7, OnStaminaChanged);
		RuntimeValue.AddChanged(10, OnStaminaShardNumChanged);

		// Registering alone draws nothing until a value changes, so each handler is run once here
		// to show the current state.
		OnBelongingChanged();
		OnStaminaChanged();
		OnStaminaShardNumChanged();

		// 表示状態などセット
		RuntimeData.StaminaRecoverTimeAll = false;
		// The flag has just been reset to false, so the full-recovery label is hidden to match;
		// after this only OnClickStaminaGauge changes the label.
		if (null != m_LabelAllRecover) {
			m_LabelAllRecover.gameObject.SetActive(false);
		}
		if (null != m_SpriteRank) {
			m_SpriteRank.gameObject.SetActive(false);
		}
	}
	/** 破棄 */
	private void OnDestroy()
	{
		// These removals must match the key and handler pairs registered in Awake, or RuntimeValue
		// would keep calling into a destroyed header.
		RuntimeValue.RemoveChanged(11, OnBelongingChanged);
		RuntimeValue.RemoveChanged(6, OnStaminaChanged);
		RuntimeValue.RemoveChanged(7, OnStaminaChanged);
		RuntimeValue.RemoveChanged(10, OnStaminaShardNumChanged);
	}


	// ------------------------------------
	// public methods
	// ------------------------------------
	/** ヘッダのテクスチャを変更 */
	public Coroutine ChangeHeaderTexture(string resource)
	{
		return AppUtil.ChangeGlobalHeaderTexture(m_TextureBackground, resource);
	}

	
	// ------------------------------------
	// privates
	// ------------------------------------
	/** 毎フレーム更新 */
	private void Update()
	{
		// Runs every frame; the header's labels are redrawn only through the change callbacks
		// registered in Awake.
		RuntimeData.UpdateStamina(false);
	}
	/** 陣営が変わった時に呼ばれる */
	private void OnBelongingChanged()
	{
		// 陣営スプライトのセット
		if (null != m_SpriteBelonging) {
			AppUtil.ChangeInfluenceFlagSprite(m_SpriteBelonging, RuntimeData.AffiliationForce);
		}
	}
	/** スタミナが変わった時に呼ばれる */
	private void OnStaminaChanged()
	{
		int currentNum = RuntimeData.CurrentStamina;
		int maxNum = RuntimeData.MaxStamina;

		// スタミナゲージのセット
		if (null != m_SliderStamina) {
			// Divides only when 0 < current < max, so max is then positive and never zero. For
			// example, 30/50 gives 0.6, 55/50 gives 1.0, and a current of 0 gives 0.0.
			float val = (currentNum < maxNum)? ((0 < currentNum)? (float)currentNum / (float)maxNum : 0.0f) : 1.0f;
			m_SliderStamina.value = val;
		}

		// スタミナ回復時間の表示切替
		m_ObjStaminaRecoverRoot.SafeActive(currentNum < maxNum);
		// The `<=` here and the `<` on the next label mean exactly one of the two labels is
		// visible. For example, 55/50 shows only the over-max label and hides the recovery time.
		if (null != m_LabelStaminaCurrent) {
			m_LabelStaminaCurrent.gameObject.SetActive(currentNum <= maxNum);
		}
		if (null != m_LabelStaminaCurrentOver) {
			m_LabelStaminaCurrentOver.gameObject.SetActive(maxNum < currentNum);
		}
	}
	/** スタミナの欠片の数が変わった時に呼ばれる */
	private void OnStaminaShardNumChanged()
	{
		int num = RuntimeData.StaminaShardNum;
		int maxNum = (null != m_ObjStaminaShard)? m_ObjStaminaShard.Length : 0;

		if (0 < maxNum) {
			// Only the remainder is shown, so with 3 shard objects a count of 4 lights only the
			// first object and a count of 3 lights none. A negative count gives a negative
			// remainder, so every object stays hidden.
			int num2 = num % maxNum;
			for (int i = 0; i < maxNum; ++i) {
				if (null != m_ObjStaminaShard[i]) {
					m_ObjStaminaShard[i].gameObject.SetActive(i < num2);
				}
			}
		}
	}
	/** スタミナゲージがクリックされた時に呼ばれる */
	public void OnClickStaminaGauge()
	{
		// Flips the shared flag and makes the label match it, so each click alternates between
		// showing and hiding the full-recovery text.
		RuntimeData.StaminaRecoverTimeAll = !RuntimeData.StaminaRecoverTimeAll;
		if (null != m_LabelAllRecover) {
			m_LabelAllRecover.gameObject.SetActive(RuntimeData.StaminaRecoverTimeAll);
		}
	}
	/** ゲームマネー・Ｖ石エリアがクリックされた時に呼ばれる */
	public void OnClickMoneyArea()
	{
		AppSceneBase.CommonMenuManager.OpenPurchaseListDialog(null, false);
	}
}
