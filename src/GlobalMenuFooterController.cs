/*
 * Drives the footer bar. At Awake it maps child buttons by scene name, then highlights the current
 * scene's button one frame after Start and again after each scene load. Clicks become scene
 * changes, a BackMenu call or the opening of the menu dialog. GlobalMenu hands it the menu dialog
 * and forwards config, telop text and gacha effect data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>グローバルメニューフッターコントローラー</summary>
public class GlobalMenuFooterController : DWBehaviour {

	#region インスペクタ設定項目

	/// <summary>BACKボタン</summary>
	[SerializeField, DisplayName("BACKボタンオブジェクト")]
	private GameObject m_BackButton;
	/// <summary>マーキーTOP</summary>
	[SerializeField, DisplayName("マーキーTOP")]
	private GameObject m_MarqueeTopObj;
	/// <summary>マーキー</summary>
	[SerializeField, DisplayName("マーキー")]
	private CmnMarquee m_Marquee;
	/// <summary>ホームボタン</summary>
	[SerializeField, DisplayName("ホーム"), BeginGroup("ボタン")]
	private GlobalMenuFooterButton m_ButtonHome;
	/// <summary>クエストボタン</summary>
	[SerializeField, DisplayName("クエスト")]
	private GlobalMenuFooterButton m_ButtonQuest;
	/// <summary>パーティボタン</summary>
	[SerializeField, DisplayName("パーティ")]
	private GlobalMenuFooterButton m_ButtonParty;
	/// <summary>ガチャボタン</summary>
	[SerializeField, DisplayName("ガチャ")]
	private GlobalMenuFooterButton m_ButtonGacha;
	/// <summary>メニューボタン</summary>
	[SerializeField, DisplayName("メニュー"), EndGroup]
	private GlobalMenuFooterButton m_ButtonMenu;

	#endregion

	#region アクセサ

	/// <summary>
	/// Set by GlobalMenu once footer and dialog both exist; OnButtonClickMenu does nothing while it
	/// is null.
	/// </summary>
	public GlobalMenuMenuDialog MenuDialog { set { m_MenuDialog = value; } }

	/// <summary>BACKボタン有効フラグ</summary>
	public bool EnableBackButton {
		get { return (null != m_BackButton && m_BackButton.activeSelf); }
		set {
			if(null != m_BackButton) {
				m_BackButton.SafeActive(value);
				// Hiding the button also clears AppSceneBase's menu history; showing it leaves the
				// history untouched.
				if (!value) {
					AppSceneBase.ClearMenuHistory();
				}
			}
		}
	}

	/// <summary>ボタン選択情報</summary>
	private GlobalMenuFooterButton Selected { set {
			// Reassigning the current button does nothing. Otherwise every mapped button is
			// deselected first, while the menu button, which is not in the container, is left
			// alone.
			if(value != m_SelectedButton) {
				foreach(GlobalMenuFooterButton _button in m_ButtonContainer.Values) {
					_button.Selected = false;
				}
				m_SelectedButton = value;
				if(null != m_SelectedButton) {
					m_SelectedButton.Selected = true;
				}
			}
		}
	}

	/// <summary>マーキー有効フラグ</summary>
	public bool MarqueeEnable {
		get { return m_MarqueeTopObj.activeSelf; }
		set { m_MarqueeTopObj.SafeActive(value); }
	}

	#endregion

	#region GameObjectイベント

	private void Awake()
	{
		GlobalMenuFooterButton[] buttons = GetComponentsInChildren<GlobalMenuFooterButton>();
		if(0 < buttons.Length) {
			m_ButtonContainer = new Dictionary<string, GlobalMenuFooterButton>(buttons.Length);
			foreach(GlobalMenuFooterButton _button in buttons) {
				string scene_name = _button.SceneName;
				// A duplicate scene name keeps the first button found. A button with an empty
				// scene name becomes the menu button, and the last such button wins.
				if(!string.IsNullOrEmpty(scene_name)) {
					// シーン名が設定されていたらシーンに紐づけ
					if(!m_ButtonContainer.ContainsKey(scene_name)) {
						m_ButtonContainer.Add(scene_name, _button);
					}
				} else {
					// メニューボタンとして登録
					m_MenuButton = _button;
				}
			}
		}

		// Registered only after the container is built, because OnSceneLoad reads it.
		SceneManager.PostLoadCallback.Add(OnSceneLoad, 128, false);
	}

	private IEnumerator Start()
	{
		// Waits one frame before reading CurrentSceneName; an unmapped scene leaves the selection
		// unchanged.
		yield return null;
		if (m_ButtonContainer.ContainsKey(SceneManager.CurrentSceneName)) {
			Selected = m_ButtonContainer[SceneManager.CurrentSceneName];
		}
	}

	private IEnumerator OnSceneLoad(SceneEventArgs args)
	{
		if (m_ButtonContainer.ContainsKey(args.SceneName)) {
			Selected = m_ButtonContainer[args.SceneName];
		} else {
			// Unlike Start, an unmapped scene clears the highlight.
			Selected = null;
		}
		yield break;
	}

	#endregion
	
	#region パブリックメソッド

	/// <summary>テロップ情報設定処理</summary>
	/// <param name="telops">テロップ文字列</param>
	public void SetTelop(string[] telops) {
		if(null != m_Marquee) {
			m_Marquee.SetTelop(telops);
		}
	}

	/// <summary>ガチャボタン効果情報設定処理</summary>
	/// <param name="effect">ボタン効果表示情報</param>
	public void SetGachaButtonEffect(ButtonEffect effect) {
		if (null != m_ButtonGacha) {
			m_ButtonGacha.SetButtonEffect(effect);
		}
	}

	#endregion

	#region UGUI通知

	public void OnButtonClickBack()
	{
		AppSceneBase.BackMenu(1, true);
	}

	public void OnButtonClickHome()
	{
		// The scene buttons differ only in the scene name, which must equal a mapped SceneName for
		// OnSceneLoad to highlight that button.
		AppSceneBase.ChangeScene("Home", true, 0, null, false);
	}

	public void OnButtonClickQuest()
	{
		AppSceneBase.ChangeScene("Quest", true, 0, null, false);
	}

	public void OnButtonClickParty()
	{
		AppSceneBase.ChangeScene("Party", true, 0, null, false);
	}

	public void OnButtonClickGacha()
	{
		AppSceneBase.ChangeScene("Gacha", true, 0, null, false);
	}

	public void OnButtonClickMenu()
	{
		if(null != m_MenuDialog) {
			// Refreshes the dialog through SetData before every open.
			m_MenuDialog.SetData();
			DialogManager.Open(m_MenuDialog, true);
		}
	}

	private void OnClosedMenuDialog(DialogBase dlg)
	{
		// Restores the selection held in m_PrevButton, then unselects the menu button and forgets
		// the saved button.
		Selected = m_PrevButton;
		m_MenuButton.Selected = false;
		m_PrevButton = null;
	}

	#endregion

	#region Coローカル

	private Dictionary<string, GlobalMenuFooterButton> m_ButtonContainer;
	private GlobalMenuFooterButton m_SelectedButton;
	private GlobalMenuMenuDialog m_MenuDialog;
	private GlobalMenuFooterButton m_MenuButton;
	private GlobalMenuFooterButton m_PrevButton;

	#endregion
}
