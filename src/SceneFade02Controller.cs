/*
 * Drives a scene fade screen that shows a character image and a random tip. Awake counts how many
 * consecutive tip texts exist from each of three configured start IDs. OnEnable then picks the
 * character texture and a tip each time the fade is shown, and every screen click during a scene
 * change picks a new tip. The tip pool depends on whether the scene being loaded is "Battle",
 * "Result" or something else.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// シーンフェード(Tipsつき)の制御
/// </summary>
public class SceneFade02Controller : DWBehaviour {
	// ------------------------------------
	// serialize members
	// ------------------------------------
	/** Tipsタイトルラベル */
	[SerializeField]
	[DisplayName("Tipsタイトルラベル")]
	private UILabel m_LabelTitle = null;
	/** Tips本文ラベル */
	[SerializeField]
	[DisplayName("Tips本文ラベル")]
	private UILabel m_LabelTips = null;
	/** キャラテクスチャ */
	[DisplayName("キャラテクスチャ")]
	[SerializeField]
	private UITexture m_TextureCharacter = null;

	[BeginGroup("Tips")]
	/** 常時表示されるTipsの開始ID */
	[SerializeField]
	[DisplayName("常時表示されるTipsの開始ID")]
	private int m_BothTextIDStart = 0;
	/** バトル前に表示されるTipsの開始ID */
	[DisplayName("バトル前に表示されるTipsの開始ID")]
	[SerializeField]
	private int m_BattleTextIDStart = 0;
	/** バトル後に表示されるTipsの開始ID */
	[EndGroup]
	[DisplayName("バトル後に表示されるTipsの開始ID")]
	[SerializeField]
	private int m_ResultTextIDStart = 0;

	/// <summary>
	/// The number of consecutive non-empty tips from each start ID, filled by SetupTips.
	/// </summary>
	private int m_BothTextIdxMax;
	private int m_BattleTextIdxMax;
	private int m_ResultTextIdxMax;
	/// <summary>
	/// Remembers the last applied resource so the texture is reloaded only when it changes.
	/// </summary>
	private string m_CurrentCharaResource;


	// ------------------------------------
	// implement DWBehaviour members
	// ------------------------------------
	/** 生成 */
	private void Awake()
	{
		m_LabelTitle.SafeText(string.Empty);
		m_LabelTips.SafeText(string.Empty);

		// Awake runs before the first OnEnable, so the tip counts are ready before ChangeTips
		// first reads them.
		SetupTips();
		ChangeTexture();
	}
	/** 有効時に呼ばれる */
	private void OnEnable()
	{
		VelveRix.SceneManager.OnScreenClickInSceneChange += OnScreenClick;
		// Chosen again on each enable, because the loading character can change between fades.
		ChangeTexture();
		ChangeTips();
	}
	/** 無効時に呼ばれる */
	private void OnDisable()
	{
		VelveRix.SceneManager.OnScreenClickInSceneChange -= OnScreenClick;
	}
	/** スクリーンクリック時に呼ばれる */
	private void OnScreenClick()
	{
		// 画面をクリックされたらTipsを変更
		ChangeTips();
	}
	/** 参照する画像を変更 */
	private void ChangeTexture()
	{
		if (null != m_TextureCharacter) {
			var charaResource = RuntimeData.LoadingCharaResource;
			// ゲーム起動直後などでセットされていない時のために、マスタ定数の値を見るようにした
			if (string.IsNullOrEmpty(charaResource)) {
				// When no loading character is set, the resource of an item named by a master
				// constant is used instead.
				var itemId = MasterDataManager.GetConstantMaster<int>("scene_fade_character_item_id");
				var itemMaster = MasterDataManager.GetItemMaster(itemId);
				if (null != itemMaster) {
					charaResource = itemMaster.resource;
				}
			}
			// 変わっていたら差し替え
			if (m_CurrentCharaResource != charaResource) {
				if (!string.IsNullOrEmpty(charaResource)) {
					AppUtil.ChangeUnitTexture(m_TextureCharacter, charaResource, UnitViewType.BUST_UP, UnitExpressionType.OPEN_EYES);
				}
				else {
					// An empty resource hides the character instead of loading a texture.
					m_TextureCharacter.gameObject.SetActive(false);
				}
				m_CurrentCharaResource = charaResource;
			}
		}
	}
	/** 表示するTipsを変更 */
	private void ChangeTips()
	{
		int startID = 0;
		int max = 0;

		switch(SceneManager.LoadingSceneName) {
		case "Battle":
			// バトル場面では少々表示率を落として解説Tipsを混ざりやすくする
			if (UnityEngine.Random.Range(0, 3) == 0) {
				startID = m_BothTextIDStart;
				max = m_BothTextIdxMax;
			}
			else {
				startID = m_BattleTextIDStart;
				max = m_BattleTextIdxMax;
			}
			break;
		case "Result":
			// リザルト場面では少々表示率を落として解説Tipsを混ざりやすくする
			if (UnityEngine.Random.Range(0, 3) == 0) {
				startID = m_BothTextIDStart;
				max = m_BothTextIdxMax;
			}
			else {
				startID = m_ResultTextIDStart;
				max = m_ResultTextIdxMax;
			}
			break;
		default:
			startID = m_BothTextIDStart;
			max = m_BothTextIdxMax;
			break;
		}

		// The upper bound is exclusive, so with start 100 and count 5 the IDs are 100 to 104. When
		// the count is 0, Range returns the start ID.
		var index = UnityEngine.Random.Range(startID, startID + max);
		var message = TextData.GetText(index, "Tips");
		var newLine = message.IndexOf('\n');
		// The text up to the first newline is the title, so "A\nB" gives title "A" and body "B".
		// With no newline, IndexOf returns -1, the title is empty and Substring(0) keeps the whole
		// message as the body.
		var title = (0 <= newLine)? message.Substring(0, newLine) : string.Empty;
		var text = message.Substring(newLine + 1);

		m_LabelTitle.SafeText(title);
		m_LabelTips.SafeText(text);
	}
	/** Tipsのセットアップ */
	private void SetupTips()
	{
		m_BothTextIdxMax = 0;
		SetupTipsCore(m_BothTextIDStart, out m_BothTextIdxMax);
		m_BattleTextIdxMax = 0;
		SetupTipsCore(m_BattleTextIDStart, out m_BattleTextIdxMax);
		m_ResultTextIdxMax = 0;
		SetupTipsCore(m_ResultTextIDStart, out m_ResultTextIdxMax);
	
	}
	/** Tipsのセットアップ */
	private void SetupTipsCore(int startID, out int idx)
	{
		// Counts up until the first empty text. For example, if tips exist at 100 to 104 and 105
		// is empty, idx ends as 5; a gap ends the count early.
		for (idx = 0; ; ++idx) {
			var ID = startID + idx;
			var text = TextData.GetText(ID, "Tips");
			if (string.IsNullOrEmpty(text)) {
				break;
			}
		}
	}
}
