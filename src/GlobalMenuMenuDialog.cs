/*
 * Builds and runs the global menu list dialog. SetData fills the list adapter once with fixed
 * entries, giving each a title, a target scene name, a parameter and a badge key. It also hands
 * every entry a callback into OnClose, which the list items call when a choice leads away from the
 * menu. OnClose closes the dialog and, if asked, reopens it after the close has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// グローバルメニュー
/// </summary>
public class GlobalMenuMenuDialog : AppDialogBase {
	// ------------------------------------
	// serialize members
	// ------------------------------------
	/** アダプタ */
	[DisplayName("アダプタ")]
	[SerializeField]
	private ListItemAdapter m_Adapter = null;


	// ------------------------------------
	// public methods
	// ------------------------------------
	/** データのセット */
	public void SetData()
	{
		// The list is built only while the adapter is empty, so calling SetData again each time
		// the dialog opens does not add duplicate entries.
		if (null != m_Adapter && 0 >= m_Adapter.ItemCount) {
			List<GlobalMenuMenuListItem.Data> datas = new List<GlobalMenuMenuListItem.Data>();

			// お知らせ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100000);
				data.sceneName = "Menu";
				// Menu entries pass the MenuType enum value as a number in text form; the list
				// item parses it back with int.TryParse before changing scene.
				data.param = ((int)MenuScene.MenuType.News).ToString();
				// Whether a badge shows depends on RuntimeValue.Contains for this key in the list
				// item, not on the key's value here.
				data.badgeValueKey = 5;
				datas.Add(data);
			}
			// 大召喚お知らせ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100001);
				data.sceneName = "Menu";
				data.param = ((int)MenuScene.MenuType.BigSummon).ToString();
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// ノブレス交換所お知らせ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100002);
				data.sceneName = "Menu";
				data.param = ((int)MenuScene.MenuType.NoblessNews).ToString();
				data.badgeValueKey = 9;
				datas.Add(data);
			}
			// オプション
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100004);
				data.sceneName = "Option";
				data.param = string.Empty;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// ヘルプ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100008);
				data.sceneName = "WebView";
				// WebView entries carry the page address in param; the list item ignores the click
				// when param is empty.
				data.param = URL.HELP;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// 引き継ぎ設定
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100010);
				data.sceneName = "Transfer";
				data.param = string.Empty;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// ユーザーコード
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100012);
				data.sceneName = "UserCode";
				data.param = string.Empty;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// サポート
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100005);
				data.sceneName = "WebView";
				data.param = URL.SUPPORT;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// 課金アイテム一覧
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100006);
				data.sceneName = "Menu";
				data.param = ((int)MenuScene.MenuType.PurchaseHistory).ToString();
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// 利用規約
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100007);
				data.sceneName = "WebView";
				data.param = URL.AGREEMENT;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// プレイヤー名変更
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100017);
				data.sceneName = "NameChange";
				data.param = string.Empty;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// 誕生日入力
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100011);
				data.sceneName = "BirthDay";
				data.param = string.Empty;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// 公式ホームページ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100016);
				// Browser entries open the address externally, and the list item does not call the
				// close callback for them, so the menu stays open.
				data.sceneName = "Browser";
				data.param = URL.OFFICIAL_HOMEPAGE;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// 公式wikiページ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100013);
				data.sceneName = "Browser";
				data.param = URL.OFFICIAL_WIKI;
				data.badgeValueKey = 0;
				datas.Add(data);
			}
			// Lobiコミュニティ
			{
				GlobalMenuMenuListItem.Data data = new GlobalMenuMenuListItem.Data();
				data.title = TextData.GetText(100014);
				data.sceneName = "Lobi";
				data.param = string.Empty;
				data.badgeValueKey = 0;
				datas.Add(data);
			}

			// メニュー側でこのメニューダイアログのクローズを検知したいので独自のコールバックを設定
			foreach (var data in datas) {
				// Every entry shares this dialog's OnClose, so any item can close the menu and say
				// whether the menu should come back.
				data.dlgCloseDelegate = OnClose;
			}


			// 生成
			m_Adapter.Create<GlobalMenuMenuListItem.Data>(datas.ToArray());
		}
	}
	/** クローズボタンが押された時に呼ばれる */
	public void OnButtonClickClose()
	{
		Close();
	}
	/** メニュー項目を選択していずれかのシーンに遷移しようとした時に呼ばれる */
	private void OnClose(bool restoreMenuDialog)
	{
		// 直前のメニューに戻る場合は、改めてメニューダイアログを開く
		if (restoreMenuDialog) {
			// The variable is declared before the lambda is assigned so the lambda can unsubscribe
			// itself.
			DialogEventDelegate onClosed = null;
			onClosed = (DialogBase dlg) => {
				// The handler removes itself before reopening, so it runs once; without this,
				// every later close of the dialog would reopen it again.
				OnCloseFinish -= onClosed;
				DialogManager.Open(this, true);
			};
			OnCloseFinish += onClosed;
		}
		
		// Closing happens in both cases. When restoreMenuDialog is false, as before a scene
		// change, the menu simply stays closed.
		Close();
	}
}
