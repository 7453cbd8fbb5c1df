/*
 * Singleton that builds, tears down and configures the global header, footer and menu dialog.
 * Linked prefabs register through OnAwakeLinkPrefab. Create instantiates each one and sets the
 * created flag once every one has reported back, while the OnCreateLink methods capture the
 * header, footer and dialog components as instances appear. Most static setters do nothing until
 * that flag is set. Clear destroys the instances and resets the flag so Create can run again.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

public class GlobalMenu : DWBehaviour<GlobalMenu>, IAwakeLinkPrefabListener {

	#region アクセサ

	/// <summary>
	/// True only after every registered link prefab has reported its creation, and false again
	/// after Clear.
	/// </summary>
	public static bool IsCreated { get { return DWBehaviour<GlobalMenu>.Instance.m_IsCreated; } }

	#endregion

	#region 設定

	/// <summary>
	/// Consumed by SetStyle; the footer motion object is shown and hidden together with the footer.
	/// </summary>
	public enum Style {
		[DisplayName("表示")] Both,
		[DisplayName("ヘッダーのみ")] Header,
		[DisplayName("フッターのみ")] Footer,
		[DisplayName("非表示")] None,
	}

	/// <summary>
	/// Applied by SetMenuConfig: the title goes to the header and both flags go to the footer.
	/// </summary>
	[System.Serializable]
	public class MenuConfig {
		[DisplayName("タイトル")] public string menuTitle = string.Empty;
		[DisplayName("BACKボタン表示")] public bool enableBackButton = true;
		[DisplayName("マーキー表示")] public bool enableMarquee = true;
	}

	#endregion

	#region MonoBehaviourイベント

	protected override void Awake()
	{
		base.Awake();

		// May be null; Create and Clear check it before use.
		m_MotionController = GetComponentInChildren<GlobalMenuFooterMotionController>();
	}

	#endregion

	#region IAwakeLinkPrefabListenerインターフェース

	public void OnAwakeLinkPrefab(LinkPrefab linkPrefab) {
		m_MenuPrefabs.Add(linkPrefab);
	}

	#endregion

	#region リンクイベント

	private void OnCreateLinkGlobalHeader(LinkPrefab linkPrefab, GameObject create) {
		m_HeaderController = create.GetComponent<GlobalMenuHeaderController>();
	}

	private void OnCreateLinkGlobalFooter(LinkPrefab linkPrefab, GameObject create) {
		m_FooterController = create.GetComponent<GlobalMenuFooterController>();
		// Footer and dialog can be created in either order, so whichever arrives second hands the
		// dialog to the footer.
		if(null != m_MenuDialog) m_FooterController.MenuDialog = m_MenuDialog;
	}

	private void OnCreateLinkGlobalMenuDialog(LinkPrefab linkPrefab, GameObject create) {
		m_MenuDialog = create.GetComponent<GlobalMenuMenuDialog>();
		// Starts inactive so the dialog stays hidden until the footer opens it.
		m_MenuDialog.gameObject.SetActive(false);
		if(null != m_FooterController) m_FooterController.MenuDialog = m_MenuDialog;
	}

	#endregion

	#region スタティックメソッド

	/// <summary>Prefabの構築</summary>
	public static void Create()
	{
		if(null != DWBehaviour<GlobalMenu>.Instance && !DWBehaviour<GlobalMenu>.Instance.m_IsCreated) {
			// check lists the prefabs still pending. Each creation callback removes its link, and
			// the one that empties the list sets the flag, so with three prefabs the flag flips on
			// the third callback. With no registered prefabs no callback runs and the flag stays
			// false.
			List<LinkPrefab> check	= new List<LinkPrefab>(DWBehaviour<GlobalMenu>.Instance.m_MenuPrefabs);
			// Iterates a copy so the enumeration is not disturbed if m_MenuPrefabs changes during
			// creation.
			foreach(LinkPrefab _prefab in new List<LinkPrefab>(DWBehaviour<GlobalMenu>.Instance.m_MenuPrefabs)) {
				_prefab.Create(delegate(LinkPrefab _link, GameObject go) {
					check.Remove(_link);
					if(0 >= check.Count) DWBehaviour<GlobalMenu>.Instance.m_IsCreated = true;
				});
			}
			if(null != DWBehaviour<GlobalMenu>.Instance.m_MotionController) {
				DWBehaviour<GlobalMenu>.Instance.m_MotionController.Create();
			}
		}
	}

	/// <summary>Prefabの削除</summary>
	public static void Clear()
	{
		if(null != DWBehaviour<GlobalMenu>.Instance && DWBehaviour<GlobalMenu>.Instance.m_IsCreated) {
			// Only the created children are destroyed; the LinkPrefab holders stay registered so
			// Create can rebuild them.
			foreach(LinkPrefab _link in DWBehaviour<GlobalMenu>.Instance.m_MenuPrefabs) {
				foreach(Transform _child in _link.transform) {
					Destroy(_child.gameObject);
				}
			}
			if(null != DWBehaviour<GlobalMenu>.Instance.m_MotionController) {
				DWBehaviour<GlobalMenu>.Instance.m_MotionController.Clear();
			}
			DWBehaviour<GlobalMenu>.Instance.m_IsCreated = false;
		}
	}

	/// <summary>ヘッダー・フッター表示スタイル設定</summary>
	public static void SetStyle(Style style) {
		// Checks for header and footer instead of the created flag, so it works as soon as both
		// controllers exist.
		if(null != DWBehaviour<GlobalMenu>.Instance && null != DWBehaviour<GlobalMenu>.Instance.m_HeaderController && null != DWBehaviour<GlobalMenu>.Instance.m_FooterController) {
			switch(style) {
				case Style.Both:
					DWBehaviour<GlobalMenu>.Instance.m_HeaderController.gameObject.SetActive(true);
					DWBehaviour<GlobalMenu>.Instance.m_FooterController.gameObject.SetActive(true);
					DWBehaviour<GlobalMenu>.Instance.m_MotionController.gameObject.SetActive(true);
					break;
				case Style.Header:
					DWBehaviour<GlobalMenu>.Instance.m_HeaderController.gameObject.SetActive(true);
					DWBehaviour<GlobalMenu>.Instance.m_FooterController.gameObject.SetActive(false);
					DWBehaviour<GlobalMenu>.Instance.m_MotionController.gameObject.SetActive(false);
					break;
				case Style.Footer:
					DWBehaviour<GlobalMenu>.Instance.m_HeaderController.gameObject.SetActive(false);
					DWBehaviour<GlobalMenu>.Instance.m_FooterController.gameObject.SetActive(true);
					DWBehaviour<GlobalMenu>.Instance.m_MotionController.gameObject.SetActive(true);
					break;
				case Style.None:
					DWBehaviour<GlobalMenu>.Instance.m_HeaderController.gameObject.SetActive(false);
					DWBehaviour<GlobalMenu>.Instance.m_FooterController.gameObject.SetActive(false);
					DWBehaviour<GlobalMenu>.Instance.m_MotionController.gameObject.SetActive(false);
					break;
			}
		}
	}

	/// <summary>設定値設定</summary>
	public static void SetMenuConfig(MenuConfig config) {
		// The config is not stored, so it must be applied again after each Clear and Create.
		if(null != DWBehaviour<GlobalMenu>.Instance && DWBehaviour<GlobalMenu>.Instance.m_IsCreated) {
			DWBehaviour<GlobalMenu>.Instance.m_HeaderController.MenuTitle		= config.menuTitle;
			DWBehaviour<GlobalMenu>.Instance.m_FooterController.EnableBackButton	= config.enableBackButton;
			DWBehaviour<GlobalMenu>.Instance.m_FooterController.MarqueeEnable		= config.enableMarquee;
		}
	}

	/// <summary>テロップ情報設定</summary>
	public static void SetTelop(string[] telops) {
		if(null != DWBehaviour<GlobalMenu>.Instance && DWBehaviour<GlobalMenu>.Instance.m_IsCreated) {
			DWBehaviour<GlobalMenu>.Instance.m_FooterController.SetTelop(telops);
		}
	}

	/// <summary>ガチャボタンエフェクト状態設定</summary>
	public static void SetGachaButtonEffect(ButtonEffect effect) {
		if(null != DWBehaviour<GlobalMenu>.Instance && DWBehaviour<GlobalMenu>.Instance.m_IsCreated) {
			DWBehaviour<GlobalMenu>.Instance.m_FooterController.SetGachaButtonEffect(effect);
		}
	}

	/// <summary>ヘッダー背景更新処理</summary>
	public static Coroutine ChangeBackgroundTexture(string header_resource)
	{
		if (null != DWBehaviour<GlobalMenu>.Instance && DWBehaviour<GlobalMenu>.Instance.m_IsCreated)
		{
			// Returns the header's coroutine so callers can yield on it; the method returns null
			// when the menu is not built.
			return DWBehaviour<GlobalMenu>.Instance.m_HeaderController.ChangeHeaderTexture(header_resource);
		}
		return null;
	}

	#endregion

	#region Coローカル

	private bool											m_IsCreated;
	private GlobalMenuHeaderController						m_HeaderController;
	private GlobalMenuFooterController						m_FooterController;
	private GlobalMenuMenuDialog							m_MenuDialog;
	private List<LinkPrefab>								m_MenuPrefabs		= new List<LinkPrefab>();
	private GlobalMenuFooterMotionController				m_MotionController;

	#endregion

}
