/*
 * Keeps a registry of menus and dialogs keyed by name or resource path, creates typed instances
 * from it and opens them. An entry holds a pre-placed instance, a link prefab instantiated on
 * first request, or prefabs loaded from a path, and each created object goes to a caller's
 * callback. The Open overloads count pending opens in m_OpeningMenuNum and raise OnOpenedMenu when
 * the count falls to zero or below. Menus stay in m_ActiveMenuSet until their close finishes,
 * which CloseMenus waits for. Dialogs carry a Used flag that path-based creation checks to reuse
 * an idle instance or load another. While a scene loads, opens are queued in m_OpenMenuList and
 * flushed by a post-fade callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// メニューマネージャ.
/// 引数に渡した名前のメニューを、リソースパスから作成してくれる.
/// </summary>
public class MenuManager
{
	/// <summary>
	/// 開いたメニュー情報.
	/// </summary>
	private class MenuData
	{
		// メニューオブジェクト
		public VelveRix.AnimationDialog menu;

		// 動的生成のリンクプレハブ
		public VelveRix.LinkPrefab linkPrefab;

		// 複数生成用リスト
		public List<VelveRix.AnimationDialog> createList;
	}

	// メニューコンテナ
	private Dictionary<string, MenuData> m_MenuContainer = new Dictionary<string, MenuData>();

	// 現在開いているメニューのリスト
	private HashSet<AppMenuBase> m_ActiveMenuSet = new HashSet<AppMenuBase>();

	// メニューが開くまで
	private int m_OpeningMenuNum;

	// メニューが開いた時コールバック
	public event Action OnOpenedMenu;

	/// <summary>
	/// メニューを登録する.
	/// </summary>
	/// <param name="menus">メニュー</param>
	public void AddMenus(VelveRix.AnimationDialog[] menus)
	{
		// A null array is ignored, and a GameObject name that is already a key is skipped with a
		// warning, so the first registration of a name wins.
		if (menus == null)
		{
			return;
		}

		foreach (var menu in menus)
		{
			var name = menu.name;

			if (m_MenuContainer.ContainsKey(name) == false)
			{
				// Registered instances start inactive, and CreateCore toggles them on and off
				// again before handing them out.
				menu.gameObject.SetActive(false);
				m_MenuContainer.Add(name, new MenuData() { menu = menu });
			}
			else
			{
				VelveRix.DWDebug.LogWarning("既に登録済みのメニューを登録しようとしました。name={0}", name);
			}
		}
	}

	/// <summary>
	/// リンクプレハブを登録する.
	/// 作成時に静的生成します.
	/// </summary>
	/// <param name="link">リンクプレハブ</param>
	public void AddMenus(VelveRix.LinkPrefab link)
	{
		if (null == link)
		{
			return;
		}

		// Link prefabs are keyed by PrefabName and stored without an instance. CreateCore creates
		// the instance on first request and swaps the link for it.
		var name = link.PrefabName;

		if (m_MenuContainer.ContainsKey(name) == false)
		{
			m_MenuContainer.Add(name, new MenuData() { linkPrefab = link });
		}
		else
		{
			VelveRix.DWDebug.LogWarning("既に登録済みのメニューを登録しようとしました。name={0}", name);
		}
	}

	/// <summary>
	/// 存在する全てのメニューを閉じる.
	/// メニューが閉じるまでブロックします.
	/// </summary>
	/// <returns>ルーチン</returns>
	public IEnumerator CloseMenus()
	{
		if (0 < m_ActiveMenuSet.Count)
		{
			// Closing works on a copy because the close-finish handler added in Open removes
			// entries from m_ActiveMenuSet, and changing a HashSet while enumerating it throws.
			var copy = new HashSet<AppMenuBase>(m_ActiveMenuSet);

			foreach (var menu in copy)
			{
				menu.Close();
			}

			// Waits one frame at a time until every close-finish handler has removed its menu. A
			// menu whose close never finishes keeps the caller waiting here.
			while (0 < m_ActiveMenuSet.Count)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// コルーチン開始
	/// </summary>
	/// <param name="routine">ルーチン</param>
	/// <returns>コルーチン</returns>
	protected Coroutine StartCoroutine(IEnumerator routine)
	{
		// This class has no coroutine host of its own, so routines run on the current scene
		// object.
		return VelveRix.SceneManager.CurrentScene.StartCoroutine(routine);
	}

	/// <summary>
	/// メニューを開く.
	/// </summary>
	/// <param name="menu">メニュー</param>
	protected void Open(AppMenuBase menu)
	{
		if (null != menu)
		{
			// Because this is a set, opening the same menu twice keeps one entry, but the counter
			// and the handlers are still added each time.
			m_ActiveMenuSet.Add(menu);

			// 開く前に開いているメニュー数を記憶しておく
			m_OpeningMenuNum++;

			// 画面を開こうとしているときにコールバックを登録する
			VelveRix.DialogBase.DialogEventDelegate onOpened = null;
			// The delegate variable is declared first so the lambda can unsubscribe itself and run
			// once. Example: two opens pending gives a count of 2. The first finish leaves 1 and
			// raises no event, and the second leaves 0 and raises OnOpenedMenu.
			onOpened = (dlg) =>
				{
					menu.OnOpenFinish -= onOpened;

					m_OpeningMenuNum--;

					if (0 >= m_OpeningMenuNum && null != OnOpenedMenu)
					{
						OnOpenedMenu();
					}
				};

			menu.OnOpenFinish += onOpened;

			// 画面が閉じたときにコールバックを登録する
			VelveRix.DialogBase.DialogEventDelegate onCloded = null;
			onCloded = (dlg) =>
				{
					menu.OnCloseFinish -= onCloded;

					m_ActiveMenuSet.Remove((AppMenuBase)dlg);
				};

			menu.OnCloseFinish += onCloded;

			// Both handlers are attached before Open, so an open or close that finishes at once is
			// still handled.
			menu.Open();
		}
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	/// <param name="dialog">ダイアログ</param>
	/// <param name="enableOverlap">重複オープン可能かどうか</param>
	protected void Open(AppDialogBase dialog, bool enableOverlap = false)
	{
		if (null != dialog)
		{
			// Used marks the instance as busy so CreateDialogFromResource won't hand it out.
			// OnCloseFinishedDialog clears the flag.
			dialog.Used = true;

			dialog.OnCloseFinish += OnCloseFinishedDialog;

			m_OpeningMenuNum++;

			VelveRix.DialogBase.DialogEventDelegate onOpened = null;
			onOpened = (dlg) =>
				{
					dlg.OnOpenFinish -= onOpened;
					m_OpeningMenuNum--;

					if (0 >= m_OpeningMenuNum && null != OnOpenedMenu)
					{
						OnOpenedMenu();
					}
				};

			dialog.OnOpenFinish += onOpened;

			// Overlap is disabled by passing !enableOverlap. When DialogManager.Open returns
			// false, the handler is called directly, which decrements the count and unsubscribes
			// it.
			if (false == VelveRix.DialogManager.Open(dialog, !enableOverlap))
			{
				onOpened(dialog);
			}
		}
	}

	/// <summary>
	/// メニューを開く　シーンのフェードイン後に開く
	/// </summary>
	/// <param name="menu">メニュー</param>
	protected void OpenAtFadeIn(AppMenuBase menu)
	{
		// While the scene loads, the item is queued instead of opened. The post-fade callback is
		// added only when the queue goes from empty to one item, so a single OnSceneFadeIn call
		// flushes every queued item.
		if (VelveRix.SceneManager.IsLoading)
		{
			if (0 == m_OpenMenuList.Count)
			{
				VelveRix.SceneManager.PostFadeCallback.Add(OnSceneFadeIn, 0, true);
			}

			m_OpenMenuList.Add(menu);
			// This increment is taken back one frame later by OnOpenMenuAtFadeIn. Open adds its
			// own increment when the queue is flushed.
			m_OpeningMenuNum++;

			VelveRix.DWSystem.Instance.StartCoroutine(OnOpenMenuAtFadeIn());
		}
		else
		{
			Open(menu);
		}
	}

	/// <summary>
	/// 　ダイアログを開く シーンのフェードイン後に開く
	/// </summary>
	/// <param name="dialog">ダイアログ</param>
	protected void OpenAtFadeIn(AppDialogBase dialog)
	{
		if (VelveRix.SceneManager.IsLoading)
		{
			// The dialog is marked used at queue time, so it is not handed out again while it
			// waits for the fade.
			dialog.Used = true;
			dialog.OnCloseFinish += OnCloseFinishedDialog;

			if (0 == m_OpenMenuList.Count)
			{
				VelveRix.SceneManager.PostFadeCallback.Add(OnSceneFadeIn, 0, true);
			}

			m_OpenMenuList.Add(dialog);
			m_OpeningMenuNum++;

			VelveRix.DWSystem.Instance.StartCoroutine(OnOpenMenuAtFadeIn());
		}
		else
		{
			Open(dialog);
		}
	}

	/// <summary>
	/// 起動メニューオープン終了待ち
	/// </summary>
	/// <returns></returns>
	IEnumerator OnOpenMenuAtFadeIn()
	{
		// Waits one frame, then undoes the increment made when the item was queued, and raises
		// OnOpenedMenu if nothing else is pending.
		yield return null;

		m_OpeningMenuNum--;

		if (0 >= m_OpeningMenuNum && null != OnOpenedMenu)
		{
			OnOpenedMenu();
		}
	}

	// ダイアログコールバック。使用フラグを戻す
	void OnCloseFinishedDialog(VelveRix.DialogBase dlg)
	{
		// Unsubscribes itself and clears Used on AppDialogBase instances, which makes them
		// available for reuse.
		dlg.OnCloseFinish -= OnCloseFinishedDialog;

		AppDialogBase dialog = dlg as AppDialogBase;

		if ( dialog != null )
		{
			dialog.Used = false;
		}
	}

	// シーンのフェードイン後のメニューオープンリスト
	List<VelveRix.AnimationDialog> m_OpenMenuList = new List<VelveRix.AnimationDialog>();

	// シーンフェードイン完了コールバック。メニューを開く
	void OnSceneFadeIn(VelveRix.SceneEventArgs args)
	{
		foreach (var menu in m_OpenMenuList)
		{
			// Queued items are sent back to the matching Open overload by runtime type. Anything
			// that is not an AppDialogBase goes to the menu overload, where a failed cast yields
			// null, which Open ignores.
			var dialog = menu as AppDialogBase;

			if (null != dialog)
			{
				Open(dialog);
			}
			else
			{
				Open(menu as AppMenuBase);
			}
		}

		// Clearing the queue lets the next OpenAtFadeIn during a load register the callback again.
		m_OpenMenuList.Clear();
	}

	/// <summary>
	/// メニューを作成する.
	/// </summary>
	/// <typeparam name="T">具象型</typeparam>
	/// <param name="name">名前</param>
	/// <param name="create">完了コールバック.</param>
	protected void CreateMenu<T>(string name, Action<T> create) where T : AppMenuBase
	{
		CreateCore<T>(name, create);
	}

	/// <summary>
	/// メニューをリソースパスから作成する
	/// </summary>
	/// <param name="path">リソースパス</param>
	/// <param name="parent">親のtransform</param>
	/// <param name="create">完了コールバック</param>
	/// <param name="deleteIfExist">すでにメニューがあったとき削除して再生成する</param>
	protected void CreateMenuFromResource<T>(string path, Transform parent, Action<T> create, bool deleteIfExist = false) where T : AppMenuBase
	{
		// m_MenuContainer also caches path-loaded objects, keyed by the path string alongside the
		// registered names.
		if (m_MenuContainer.ContainsKey(path))
		{
			var data = m_MenuContainer[path];

			// With deleteIfExist, the cached instance is destroyed and the entry dropped, so a
			// fresh load follows below.
			if (deleteIfExist)
			{
				if (null != data.menu)
				{
					VelveRix.ObjectManager.Destroy(data.menu.gameObject);
				}

				m_MenuContainer.Remove(path);
			}
			else
			{
				if (null != data.menu)
				{
					// A cached instance is reparented, and its layer is set to match the new
					// parent.
					data.menu.transform.parent = parent;
					data.menu.gameObject.SetLayer(parent.gameObject.layer);

					// If the stored object is not a T, the callback receives null.
					NotifyCreateMenu<T>(data.menu as T, create);
				}
				else
				{
					VelveRix.DWDebug.LogWarning("読み込まれたリソースはありますがメニューがメニューが作成されませんでした。path={0}", path);
				}

				return;
			}
		}

		CreateFromResourceCore<T>(path, parent, create);
	}

	/// <summary>
	/// ダイアログを作成する
	/// </summary>
	/// <typeparam name="T">具象型</typeparam>
	/// <param name="name">名前</param>
	/// <param name="create">完了コールバック</param>
	protected void CreateDialog<T>(string name, Action<T> create) where T : AppDialogBase
	{
		CreateCore<T>(name, create);
	}

	/// <summary>
	/// ダイアログをリソースパスから作成する
	/// </summary>
	/// <param name="path">リソースパス</param>
	/// <param name="parent">親のtransform</param>
	/// <param name="create">完了コールバック</param>
	/// <param name="deleteIfExist">すでにダイアログがあったとき削除して再生成する</param>
	protected void CreateDialogFromResource<T>(string path, Transform parent, Action<T> create, bool deleteIfExist = false) where T : AppDialogBase
	{
		if (m_MenuContainer.ContainsKey(path))
		{
			var data = m_MenuContainer[path];

			// Deleting also destroys every extra instance kept in createList.
			if (deleteIfExist)
			{
				if (null != data.menu)
				{
					VelveRix.ObjectManager.Destroy(data.menu.gameObject);
				}

				if (null != data.createList)
				{
					foreach (var dlg in data.createList)
					{
						VelveRix.ObjectManager.Destroy(dlg.gameObject);
					}
				}

				m_MenuContainer.Remove(path);
			}
			else
			{
				// すでに生成されているなら使いまわす
				// すでにmenuがあるときは再利用を試みる

				if (null != data.menu)
				{
					// Reuse checks the first instance, then each createList entry in order, and
					// hands out the first one whose Used is false. When all are busy, a new
					// instance is loaded and added to createList. Example: the first instance is
					// open and createList is empty, so a new one is loaded. A second request while
					// both are open loads a third.
					var dialog = data.menu as T;

					// 使用中でなければ使う

					if (!dialog.Used)
					{
						data.menu.transform.parent = parent;
						data.menu.gameObject.SetLayer(parent.gameObject.layer);

						NotifyCreateMenu<T>(dialog, create);

						return;
					}
				}

				// createlistが生成されているならすべて調べて使う

				if (null != data.createList)
				{
					foreach (var dlg in data.createList)
					{
						var dialog = dlg as T;

						if (!dialog.Used)
						{

							dialog.transform.parent = parent;
							dialog.gameObject.SetLayer(parent.gameObject.layer);

							NotifyCreateMenu<T>(dialog, create);

							return;
						}
					}
				}
			}
		}

		// Reached when there is no entry, after a deletion, or when every cached instance is in
		// use.
		CreateFromResourceCore<T>(path, parent, create);
	}

	/// <summary>
	/// メニューを作成するコア.
	/// </summary>
	/// <typeparam name="T">具象型</typeparam>
	/// <param name="name">名前</param>
	/// <param name="create">完了コールバック.</param>
	private void CreateCore<T>(string name, Action<T> create) where T : VelveRix.AnimationDialog
	{
		// An unregistered name only logs a warning, and create is never called.
		if (m_MenuContainer.ContainsKey(name) == false)
		{
			VelveRix.DWDebug.LogWarning("指定された名前のメニューが登録されていません。name={0}", name);
		}
		else
		{
			var data = m_MenuContainer[name];

			// 静的ロードされているなら、それを返す.

			if (null != data.menu)
			{
				// A stored object that is not a T is still passed on, as null.
				var menu = data.menu as T;

				if (null != menu)
				{
					// Awake()をコールさせる為、一瞬アクティブにして非アクティブにする

					menu.gameObject.SetActive(true);
					menu.gameObject.SetActive(false);
				}

				NotifyCreateMenu<T>(menu, create);
			}
			// リンクプレハブから、それを動かす.
			else if (null != data.linkPrefab)
			{
				// リンクプレハブからリソースを取得する.

				Action<VelveRix.LinkPrefab, GameObject> onCreated = (link, go) =>
					{
						// Awake()をコールさせる為、一瞬アクティブにして非アクティブにする

						var menu = go.GetComponent<T>();

						// After the first creation the entry keeps the instance and drops the
						// link, so later requests take the branch above.
						data.menu = menu;
						data.linkPrefab = null;
						m_MenuContainer[name] = data;

						menu.gameObject.SetActive(false);

						NotifyCreateMenu<T>(menu, create);
					};

				// The callback runs when the link prefab finishes creating, so create may be
				// called later than this method returns.
				data.linkPrefab.Create(onCreated);
			}
			else
			{
				VelveRix.DWDebug.LogWarning("メニューが作成されませんでした。name={0}", name);
			}
		}
	}

	/// <summary>
	/// リソースパスから生成する
	/// </summary>
	/// <param name="path">パス名</param>
	/// <param name="parent">親の</param>
	/// <param name="create">完了コールバック</param>
	private void CreateFromResourceCore<T>(string path, Transform parent, Action<T> create) where T : VelveRix.AnimationDialog
	{
		// On load completion, a null prefab or a missing T component logs a warning and returns
		// without calling create. Otherwise the prefab is instantiated under parent.
		VelveRix.DWResources.LoadCompleteDelegate<GameObject> loadCompleteDelegate = (_p, prefab) =>
		{
			if (null == prefab)
			{
				VelveRix.DWDebug.LogWarning("読み込まれたプレハブがnullです。path={0}", path);
				return;
			}

			var menuGo = VelveRix.ObjectManager.Instantiate(prefab, parent);
			var menu = menuGo.GetComponent<T>();

			if (null == menu)
			{
				VelveRix.DWDebug.LogWarning("読み込まれたプレハブの型が異なります。path={0} type={1}", path, typeof(T).Name);
				return;
			}

			// 生成されたダイアログを保存

			if (m_MenuContainer.ContainsKey(path))
			{
				// If the path already has an entry, the new instance is appended to createList.
				// Otherwise it becomes the entry's main instance.
				var data = m_MenuContainer[path];

				if (null == data.createList)
				{
					data.createList = new List<VelveRix.AnimationDialog>();
				}

				data.createList.Add(menu);
			}
			else
			{
				m_MenuContainer.Add(path, new MenuData() { menu = menu });
			}

			// Awake()をコールさせる為、一瞬アクティブにして非アクティブにする

			if (!menu.gameObject.activeSelf)
			{
				// The object is switched on only if it is inactive and then switched off, so every
				// new instance is inactive when create receives it.
				menu.gameObject.SetActive(true);
			}

			menu.gameObject.SetActive(false);

			NotifyCreateMenu<T>(menu, create);
		};

		// プレハブを読み込む
		VelveRix.DWResources.Load<GameObject>(path, loadCompleteDelegate, true);
	}

	/// <summary>
	/// A null create is allowed. The object is still cached and stays inactive.
	/// </summary>
	private void NotifyCreateMenu<T>(T menu, Action<T> create) where T : VelveRix.AnimationDialog
	{
		// コールバック返して終了
		if (null != create)
		{
			create(menu);
		}
	}
}
