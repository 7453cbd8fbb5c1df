/*
 * Shows one row of the global menu and acts on its selection. OnItemShow stores the row's Data,
 * sets the title and, if RuntimeValue contains the badge key, subscribes to it so the badge count
 * follows the value. OnItemHide and OnDestroy undo that subscription. A click either opens a
 * dialog or an external page for known scene names, or changes scene, and uses the entry's close
 * callback to tell the menu whether to reopen.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// グローバルメニューメニューリスト項目
/// </summary>
public class GlobalMenuMenuListItem : ListItemGeneric<GlobalMenuMenuListItem.Data> {
	/** データ */
	public class Data {
		/** 項目名 */
		public string title;
		/** シーン名 */
		public string sceneName;
		/** 引数 */
		public string param;
		/** バッジ表示判定に使用する値のキー */
		public int badgeValueKey;
		/** 詳細確認ダイアログクローズ時のデリゲート */
		public Action<bool> dlgCloseDelegate;
	};


	// ------------------------------------
	// serialize members
	// ------------------------------------
	/** 項目名ラベル */
	[DisplayName("項目名ラベル")]
	[SerializeField]
	private UILabel m_LabelTitle = null;


	// ------------------------------------
	// implement DWBehaviour members
	// ------------------------------------
	/** バッジのロード完了時に呼ばれる */
	private void OnCreateLinkBadge(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		// The badge component comes from a linked prefab, so it may appear after OnItemShow has
		// run; if a row is already bound, the badge is brought up to date here.
		m_Badge = create.GetComponent<CmnBadgeDisplay>();
		if (null != m_Data) {
			if (RuntimeValue.Contains(m_Data.badgeValueKey)) {
				OnRuntimeValueChanged();
			}
			else if (null != m_Badge) {
				// Keys that RuntimeValue does not contain always show a count of 0.
				m_Badge.SetData(0, true);
			}
		}
	}
	/** 破棄時に呼ばれる */
	private void OnDestroy()
	{
		if (null != m_Data) {
			if (RuntimeValue.Contains(m_Data.badgeValueKey)) {
				// Only keys that were subscribed in OnItemShow are removed, matching the same
				// Contains test.
				RuntimeValue.RemoveChanged(m_Data.badgeValueKey, OnRuntimeValueChanged);
			}
		}
	}


	// ------------------------------------
	// implement ListItemGeneric members
	// ------------------------------------
	/** アイテム表示 */
	protected override void OnItemShow(int index, Data item)
	{
		// m_Data is the state that the click handler, OnRuntimeValueChanged and the badge loader
		// all read; OnItemHide clears it.
		m_Data = item;
		m_LabelTitle.SafeText(item.title);

		if (RuntimeValue.Contains(item.badgeValueKey)) {
			RuntimeValue.AddChanged(item.badgeValueKey, OnRuntimeValueChanged);
			OnRuntimeValueChanged();
		}
		else if (null != m_Badge) {
			// If the badge has not loaded yet, this is skipped and OnCreateLinkBadge sets it
			// later.
			m_Badge.SetData(0, true);
		}
	}
	/** アイテムを非表示 */
	protected override void OnItemHide(int index, Data item)
	{
		if (RuntimeValue.Contains(item.badgeValueKey)) {
			RuntimeValue.RemoveChanged(item.badgeValueKey, OnRuntimeValueChanged);
		}

		m_Data = null;
	}
	/** アイテムを削除 */
	protected override void OnItemRelease(int index, Data item)
	{
	}


	// ------------------------------------
	// privates
	// ------------------------------------
	/** ボタンが押された時に呼ばれる */
	private void OnButtonClick()
	{
		var sceneName = m_Data.sceneName;
		if (null != sceneName) {
			// Each handled name returns, so only unlisted names such as "Menu" reach the scene
			// change below.
			switch (sceneName) {
			// Webビュー
			case "WebView":
				if (!string.IsNullOrEmpty(m_Data.param)) {
					AppSceneBase.CommonMenuManager.OpenWebViewDialog(m_Data.title, m_Data.param, false, false, false, false);
					// Passing true asks the menu dialog to reopen after it closes, so the user
					// returns to the menu once the opened dialog is done.
					if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(true); }
				}
				return;
			// 引き継ぎ
			case "Transfer":
				AppSceneBase.CommonMenuManager.OpenTransferCodeConfirmDialog(null);
				if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(true); }
				return;
			// ユーザーコード
			case "UserCode":
				AppSceneBase.CommonMenuManager.OpenUserCodeConfirmDialog(null);
				if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(true); }
				return;
			// オプション
			case "Option":
				AppSceneBase.CommonMenuManager.OpenOptionDialog();
				if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(true); }
				return;
			// 名前変更
			case "NameChange":
				AppSceneBase.CommonMenuManager.OpenInputNameDialog(null, false);
				if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(true); }
				return;
			// 誕生日入力
			case "BirthDay":
				AppSceneBase.CommonMenuManager.OpenBirthdayDialog(RuntimeData.BirthMonth, RuntimeData.BirthDay, string.Empty, null);
				if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(true); }
				return;
			// ブラウザ遷移
			case "Browser":
				if (!string.IsNullOrEmpty(m_Data.param)) {
					Application.OpenURL(m_Data.param);
				}
				return;
			// Lobiコミュニティ
			case "Lobi":
				var url = string.Empty;
				if (NativeAccessor.IsInstalled(SocialUtil.LobiScheme)) {
					// An installed app is opened through its URL scheme; otherwise the web page is
					// opened with the same back scheme.
					url = string.Format("lobi://game_community?gameId={0}&backScheme={1}", "YOUR_LOBI_GAME_ID", LobiConst.LOBI_BACK_SCHEME);
				}
				else {
					url = string.Format("https://web.lobi.co/game/{0}?backScheme={1}", "YOUR_LOBI_GAME_ID", LobiConst.LOBI_BACK_SCHEME);
				}
				Application.OpenURL(url);
				return;
			}
		}

		// シーン遷移するかもしれない項目はシーンが問題なければシーン遷移
		if (AppUtil.IsValidSceneName(m_Data.sceneName)) {
			// Passing false closes the menu without reopening it, since the scene is about to
			// change.
			if (null != m_Data.dlgCloseDelegate) { m_Data.dlgCloseDelegate(false); }
			
			int param = 0;
			// If param is empty or not a number, TryParse leaves 0, so the scene gets parameter 0.
			int.TryParse(m_Data.param, out param);
			AppSceneBase.ChangeScene(m_Data.sceneName, true, param, null, false);
		}
	}
	/** RuntimeValueの値が変わった時に呼ばれる */
	private void OnRuntimeValueChanged()
	{
		if (null != m_Badge) {
			// The badge shows the integer stored under this row's key.
			var num = RuntimeValue.Get<int>(m_Data.badgeValueKey);
			m_Badge.SetData(num, true);
		}
	}

	/** バッジ */
	private CmnBadgeDisplay m_Badge = null;
	/** データ */
	private Data m_Data = null;
}
