/*
 * Keeps a static stack of scene histories, each holding a stack of earlier menu IDs, so the back
 * key and BackMenu step back through menus first and then through scenes. ChangeScene queues
 * OnSceneChangePreFade, which records the menu being left, starts the next scene's init request
 * and stores the control parameter. After the load, OnSceneLoad pushes or reuses a history entry,
 * waits for that request, runs Initialize and opens the first menu through OpenMenuCore. Callbacks
 * registered by the first scene to awake load the next scene's asset bundle before the fade and
 * wait for it before the load. Input is locked while a menu or dialog opens and unlocked when it
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;
using VelveRix.Sound;

/// <summary>
/// シーンの機能。
/// </summary>
public class AppSceneBase : SceneBase, IAwakeLinkPrefabListener
{
	/// <summary>
	/// Shared across scenes. It is replaced by the parameter given to ChangeScene before the fade,
	/// created through CreateSceneControlParam on load if still null, and cleared by Reboot.
	/// </summary>
	private static AppSceneBase.SceneControlParam s_CtrlParam;
	public static AppSceneBase.SceneControlParam CtrlParam
	{
		get
		{
			return s_CtrlParam;
		}
		set
		{
			s_CtrlParam = value;
		}
	}
	//=========================================================================
	/// <summary>
	/// シーン制御用のパラメータ。
	/// </summary>
	public class SceneControlParam
	{
		public ResponseData_Base initResponseData;

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so reference fields such as initResponseData point
		/// to the same objects as the original.
		/// </summary>
		public virtual SceneControlParam Clone()
		{
			return (SceneControlParam)this.MemberwiseClone();
		}
	}

	/// <summary>
	/// シーン引数パラメータ。
	/// </summary>
	private class SceneEventArgParam
	{
		/// <summary>
		/// When true, OnSceneChangePreFade pushes the menu being left onto the current scene's
		/// entry. When both this and back are false, an entry with no menus is popped instead, so
		/// the new scene replaces it.
		/// </summary>
		public bool history;
		public bool back;
		public int menuID;
		public SceneControlParam param;	// 次シーンへ渡すコントロールパラメータ。
	}

	/// <summary>
	/// メニュー履歴。
	/// </summary>
	private struct MenuHistory
	{
		public int menuID;		// メニューID。
		public bool sameMenu;	// 再オープンしたか。
	}

	/// <summary>
	/// シーン履歴。
	/// </summary>
	private class SceneHistory
	{
		public string sceneName;		// シーン名。
		public SceneControlParam param;	// コントロールパラメータ。
		public Stack<MenuHistory> menuHistoryStack = new Stack<MenuHistory>();	// メニュー履歴スタック。

		public bool IsEmpty
		{
			get
			{
				return this.menuHistoryStack.Count <= 0;
			}
		}
		public void Push(int menuID, bool sameMenu)
		{
			this.menuHistoryStack.Push( new MenuHistory{ menuID = menuID, sameMenu = sameMenu } );
		}
		public MenuHistory Pop()
		{
			if( this.IsEmpty )
			{
				// An empty stack gives menuID -1 instead of the exception Stack.Pop would throw.
				return new MenuHistory{ menuID = -1 };
			}
			return this.menuHistoryStack.Pop();
		}
		public MenuHistory Peek()
		{
			if( this.IsEmpty )
			{
				return new MenuHistory{ menuID = -1 };
			}
			return this.menuHistoryStack.Peek();
		}
	}
	/// <summary>
	/// Static, so it survives scene loads. The top entry stands for the current scene.
	/// </summary>
	private static Stack<SceneHistory> sceneHistoryStack = new Stack<SceneHistory>();	// シーン履歴スタック。

	/// <summary>
	/// 現在のメニューID。
	/// </summary>
	protected int CurrentMenuID
	{
		get
		{
			return this.m_CurrentMenuID;
		}
	}
	private int m_CurrentMenuID;

	protected MenuManager m_MenuManager;
	/// <summary>
	/// Null when the current scene is not an AppSceneBase or its menu manager is not a
	/// CommonMenuManager.
	/// </summary>
	public static CommonMenuManager CommonMenuManager
	{
		get
		{
			AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
			if( null != scene )
			{
				return scene.m_MenuManager as CommonMenuManager;
			}
			return null;
		}
	}

	[SerializeField]
	[DisplayName("グローバルメニュー表示")]
	[BeginGroup("Base")]
	protected bool m_VisibleGlobalMenu = true;

	[SerializeField]
	[DisplayName("BGM")]
	[DrawBGMNames]
	[EndGroup]
	protected string m_BGMName = string.Empty;

	/// <summary>
	/// Set true before a menu or dialog opens; the one-shot OnOpenedMenu handler clears it, and the
	/// opening coroutines poll it.
	/// </summary>
	protected bool m_WaitMenuOpen = false;	// メニュー表示待ち。
	private bool m_IsInitialized;			// 初期化済み。
	/// <summary>
	/// Set by OpenMenu and cleared only at the end of OpenMenuSequence. Update and BackMenu read it
	/// to refuse a second switch.
	/// </summary>
	private bool m_IsMenuOpening = false;	// メニュー表示中。

	private static Coroutine initRequestCoroutine = null;		// 初期化リクエストコルーチン。
	/// <summary>
	/// Filled by the success callback of the request started in OnSceneChangePreFade, then moved
	/// into s_CtrlParam by OnSceneLoad.
	/// </summary>
	private static ResponseData_Base initResponseData = null;	// 初期化レスポンス。

	private static bool m_IsAndroidBackButton = true;	// Androidのバックボタン処理。

	/// <summary>
	/// Androidのバックボタン処理。
	/// </summary>
	public static bool IsAndroidBackButton
	{
		get
		{
			return AppSceneBase.m_IsAndroidBackButton;
		}
		set
		{
			AppSceneBase.m_IsAndroidBackButton = value;
		}
	}

	/// <summary>
	/// Guards the fade and pre-load callbacks so they are added once, bound to the first scene to
	/// awake. Reboot resets it so the next scene adds them again.
	/// </summary>
	private static bool isAddAssetBundleLoadCallback = false;	// アセットバンドルロード系のコールバックを登録済みか。

	/// <summary>
	/// UIルート。
	/// </summary>
	public UIRoot UIRoot
	{
		get
		{
			return this.m_UIRoot;
		}
	}
	private UIRoot m_UIRoot;

	/// <summary>
	/// 背景用パネル。
	/// </summary>
	public UIPanel BGPanel
	{
		get
		{
			return this.m_BGPanel;
		}
	}
	private UIPanel m_BGPanel;

	/// <summary>
	/// UI(2D)用パネル。
	/// </summary>
	public UIPanel UIPanel
	{
		get
		{
			return this.m_2DPanel;
		}
	}
	private UIPanel m_2DPanel;

	/// <summary>
	/// 前面用パネル。
	/// </summary>
	public UIPanel FrontPanel
	{
		get
		{
			return this.m_FrontPanel;
		}
	}
	private UIPanel m_FrontPanel;

	/// <summary>
	/// 初期化。
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		SceneManager.PostLoadCallback.Add( this.OnSceneLoad, 127, true );
		if( !isAddAssetBundleLoadCallback )
		{
			SceneManager.PreFadeCallback.Add( this.OnFadeOutStart, 127, false );
			SceneManager.PreLoadCallback.Add( this.OnPreSceneLoad, 0, false );
			isAddAssetBundleLoadCallback = true;
		}

		// OnAwakeLinkPrefab may already have created the manager.
		if( null == this.m_MenuManager )
		{
			this.m_MenuManager = this.CreateMenuManager();
		}
		if( null != this.m_MenuManager )
		{
			// The argument true includes inactive children, so hidden dialogs are registered too.
			this.m_MenuManager.AddMenus( this.GetComponentsInChildren<AnimationDialog>(true) );
		}
		if( !string.IsNullOrEmpty(SceneManager.CurrentSceneName) )
		{
			switch( SceneManager.CurrentSceneName )
			{
			case Constants.SceneName.Title:
			case Constants.SceneName.Startup:
			case Constants.SceneName.Download:
			case Constants.SceneName.Tutorial:
				break;
			default:
				// Only scenes outside the cases above create the global menu, and only while it
				// does not exist yet.
				if( !GlobalMenu.IsCreated )
				{
					SceneManager.PostLoadCallback.Add( this.CreateGlobalMenu, -127, true );
				}
				break;
			}
		}
	}

	protected virtual void Start()
	{
		// Each direct child of the UIRoot is matched by its layer. A child on none of the three
		// layers is skipped, and a panel whose layer is missing stays null.
		this.m_UIRoot = this.GetComponentInChildren<UIRoot>();
		if( null != this.m_UIRoot )
		{
			int layerBG = LayerMask.NameToLayer( "BG" );
			int layer2D = LayerMask.NameToLayer( "2D" );
			int layerFront = LayerMask.NameToLayer( "Front" );

			foreach(Transform t in this.m_UIRoot.transform)
			{
				int layer = t.gameObject.layer;
				if( layer == layerBG )
				{
					this.m_BGPanel = t.GetComponentInChildren<UIPanel>();
				}
				else if( layer == layer2D )
				{
					this.m_2DPanel = t.GetComponentInChildren<UIPanel>();;
				}
				else if( layer == layerFront )
				{
					this.m_FrontPanel = t.GetComponentInChildren<UIPanel>();;
				}
			}
		}
	}

	/// <summary>
	/// グローバルメニュー作成処理。
	/// </summary>
	private IEnumerator CreateGlobalMenu(SceneEventArgs args)
	{
		GlobalMenu.Create();
		// Holds the post-load callback until the menu reports that it has been created.
		while( !GlobalMenu.IsCreated )
		{
			yield return null;
		}
	}

	/// <summary>
	/// プレハブLink用のAwakeが呼び出されたときのイベント。
	/// </summary>
	public void OnAwakeLinkPrefab(LinkPrefab linkPrefab)
	{
		// This can run before the scene's own Awake, so the manager is created on demand here as
		// well.
		if( null == this.m_MenuManager )
		{
			this.m_MenuManager = this.CreateMenuManager();
		}
		this.m_MenuManager.AddMenus( linkPrefab );
	}

	/// <summary>
	/// シーン固有のMenuManagerの作成。
	/// </summary>
	protected virtual MenuManager CreateMenuManager()
	{
		return new CommonMenuManager();
	}

	/// <summary>
	/// シーン制御情報の作成。
	/// </summary>
	protected virtual SceneControlParam CreateSceneControlParam()
	{
		return new SceneControlParam();
	}

	protected virtual void Update()
	{
		// Back handling stays off until OnSceneLoad has opened the first menu.
		if( !this.m_IsInitialized )
		{
			return;
		}
		if( !DWInput.IsInputLock )
		{
			if( Input.GetKeyDown(KeyCode.Escape) && AppSceneBase.IsAndroidBackButton )
			{
				if( DialogManager.IsActive )
				{
					// 何もしない。
				}
				else if( ErrorDialog.IsOpen )
				{
					// 何もしない。
				}
				else if( AppHttpRequest.IsRequesting )
				{
					// 何もしない。
				}
				else
				{
					// The key is ignored in these scenes, while loading, while a menu is switching
					// and while the AdvManager is playing. Otherwise it steps back one entry.
					bool isBack = true;
					switch( SceneManager.CurrentSceneName )
					{
					case Constants.SceneName.Title:
					case Constants.SceneName.Startup:
					case Constants.SceneName.Tutorial:
					case Constants.SceneName.Battle:
						isBack = false;
						break;
					}
					if( SceneManager.IsLoading )
					{
						isBack = false;
					}
					if( this.m_IsMenuOpening )
					{
						isBack = false;
					}
					AdvManager advManager = DWBehaviour<AdvManager>.Instance;
					if( null != advManager && advManager.isPlaying )
					{
						isBack = false;
					}
					if( isBack )
					{
						AppSceneBase.BackMenu();
					}
				}
			}
		}
	}

	/// <summary>
	/// シーン遷移のフェード開始直前のイベント。
	/// </summary>
	private IEnumerator OnFadeOutStart(SceneEventArgs args)
	{
		// OnPreSceneLoad skips the same scenes, so no scene bundle is loaded or waited for when
		// moving into them.
		switch( args.SceneName )
		{
		case Constants.SceneName.Startup:
		case Constants.SceneName.Title:
		case Constants.SceneName.Download:
			yield break;
		}

		if( DWResources.IsAssetBundleManifestLoaded )
		{
			// シーン背景アセットバンドルの読み込みとアンロード。
			this.LoadSceneAssetBundle( args.SceneName );
		}
		else
		{
			// Started on DWSystem instead of this scene, so the wait is not tied to the scene
			// being faded out.
			DWSystem.Instance.StartCoroutine( this.WaitLoadManifest(args.SceneName) );
		}
	}

	private IEnumerator WaitLoadManifest(string sceneName)
	{
		while( !DWResources.IsAssetBundleManifestLoaded )
		{
			yield return null;
		}
		// シーン背景アセットバンドルの読み込みとアンロード。
		this.LoadSceneAssetBundle( sceneName );
	}
	/// <summary>
	/// Loads the next scene's bundle before unloading the current one. For example, going from a
	/// scene named Home to one named Shop loads scene/shop.unity3d, then unloads
	/// scene/home.unity3d.
	/// </summary>
	private void LoadSceneAssetBundle(string sceneName)
	{
		string sceneAssetBundleName = this.GetSceneAssetBundleName( sceneName );
		AssetData assetData = MasterDataManager.GetAssetBundleMaster( sceneAssetBundleName );
		DWResources.LoadAssetBundle( assetData, null );

		sceneAssetBundleName = this.GetSceneAssetBundleName( SceneManager.CurrentSceneName );
		DWResources.UnloadAssetBundle( sceneAssetBundleName );
	}

	/// <summary>
	/// シーンロード直前のイベント。
	/// </summary>
	private IEnumerator OnPreSceneLoad(SceneEventArgs args)
	{
		switch( args.SceneName )
		{
		case Constants.SceneName.Startup:
		case Constants.SceneName.Title:
		case Constants.SceneName.Download:
			yield break;
		}

		// シーン背景アセットバンドルの読み込み完了待ち。
		string assetBundleName = this.GetSceneAssetBundleName( args.SceneName );
		// Polls every frame with no timeout, so the load waits until the bundle started in
		// LoadSceneAssetBundle is available.
		while( null == DWResources.GetLoadedAssetBundle(assetBundleName) )
		{
			yield return null;
		}
	}

	/// <summary>
	/// シーン名からシーンのアセットバンドル名を返す。
	/// </summary>
	private string GetSceneAssetBundleName(string sceneName)
	{
		// The name is lower-cased, so "MyPage" gives scene/mypage.unity3d.
		return string.Format( "scene/{0}.unity3d", sceneName.ToLower() );
	}

	/// <summary>
	/// シーンロード後のイベント。
	/// </summary>
	protected virtual IEnumerator OnSceneLoad(SceneEventArgs args)
	{
		// Param is a SceneEventArgParam only when ChangeScene started the load. Otherwise menu 0
		// is opened and a new history entry is pushed.
		SceneEventArgParam argParam = null;
		if( args.Param is SceneEventArgParam )
		{
			argParam = (SceneEventArgParam)args.Param;
		}

		// シーンコントロールのパラメータを作成。
		if( null == s_CtrlParam )
		{
			s_CtrlParam = this.CreateSceneControlParam();
		}

		SceneHistory history = null;
		// A load with history false whose top entry already names this scene reuses that entry
		// with the new parameter instead of pushing a duplicate. This is how a back transition
		// returns to the entry that GetBackMenuData left on top.
		if( 0 < sceneHistoryStack.Count )
		{
			if( null != argParam && !argParam.history )
			{
				SceneHistory prev = sceneHistoryStack.Peek();
				if( SceneManager.CurrentSceneName == prev.sceneName )
				{
					prev.param = s_CtrlParam;
					history = prev;
				}
			}
		}
		if( null == history )
		{
			history = new SceneHistory();
			history.sceneName = SceneManager.CurrentSceneName;
			history.param = s_CtrlParam;

			sceneHistoryStack.Push( history );
		}

		int menuID = 0;
		if( null != argParam )
		{
			menuID = argParam.menuID;
		}
		this.m_CurrentMenuID = menuID;

		// 背景音楽を再生する。
		if( !string.IsNullOrEmpty(this.m_BGMName) )
		{
			BGMPlayer.Play( this.m_BGMName );
		}

		// 初期化リクエストの結果を取得する。
		if( null != initRequestCoroutine )
		{
			// Waits for the request started in OnSceneChangePreFade. Its success callback stores
			// the response in the static field, which is copied here.
			yield return initRequestCoroutine;
			s_CtrlParam.initResponseData = AppSceneBase.initResponseData;
		}
		// Reset even when no request ran, so a response cannot carry over to a later scene.
		initRequestCoroutine = null;
		initResponseData = null;

		// グローバルメニューを初期化する。
		GlobalMenu.SetStyle( this.m_VisibleGlobalMenu ? GlobalMenu.Style.Both : GlobalMenu.Style.None );

		// シーンの初期化を実行する。
		yield return this.StartCoroutine( this.Initialize() );

		// 最初に開くメニューを開く。
		this.m_WaitMenuOpen = true;
		// The handler removes itself on the first OnOpenedMenu, so it runs once. If OpenMenuCore
		// returns false no event is awaited, and the handler is removed directly.
		Action callback = null;
		callback = () =>
		{
			this.m_MenuManager.OnOpenedMenu -= callback;
			this.m_WaitMenuOpen = false;
		};
		this.m_MenuManager.OnOpenedMenu += callback;
		if( this.OpenMenuCore(this.m_CurrentMenuID) )
		{
			while( this.m_WaitMenuOpen )
			{
				yield return null;
			}
		}
		else
		{
			this.m_MenuManager.OnOpenedMenu -= callback;
			this.m_WaitMenuOpen = false;
		}

		// Set only after the first menu has opened, which enables the back key in Update.
		this.m_IsInitialized = true;
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	/// <returns>初期化処理用コルーチン。</returns>
	protected virtual IEnumerator Initialize()
	{
		yield break;
	}

	/// <summary>
	/// メニューオープン。
	/// </summary>
	/// <param name="menuID">メニューID。</param>
	/// <returns>成功時true。</returns>
	protected virtual bool OpenMenuCore(int menuID)
	{
		// Subclasses override this. The false returned here makes callers skip waiting for
		// OnOpenedMenu.
		DWDebug.LogError( "メニューオープン処理が実装されていません。" );
		return false;
	}
	/// <summary>
	/// ダイアログオープン。
	/// </summary>
	/// <param name="menuID">メニューID。</param>
	/// <returns>成功時true。</returns>
	protected virtual bool OpenDialogCore(int menuID)
	{
		DWDebug.LogError( "ダイアログオープン処理が実装されていません。" );
		return false;
	}

	/// <summary>
	/// シーン遷移。
	/// </summary>
	/// <param name="sceneName">シーン名。</param>
	/// <param name="history">履歴に保存するか。</param>
	/// <param name="menuID">シーン遷移完了後に開くメニューのID。</param>
	/// <param name="param">次シーンへ渡すコントロールパラメータ。</param>
	/// <param name="fromBack">バック操作起因のシーン遷移か。</param>
	public static void ChangeScene(string sceneName, bool history = true, int menuID = 0, SceneControlParam param = null, bool fromBack = false)
	{
		// A request during a load is dropped with a warning, not queued.
		if( SceneManager.IsLoading )
		{
			DWDebug.LogWarning( "シーン遷移中のシーン切替要求。" );
			return;
		}
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		SceneEventArgParam argParam = new SceneEventArgParam();
		argParam.history = history;
		argParam.back = fromBack;
		argParam.menuID = menuID;
		argParam.param = param;
		// The handler belongs to the current scene, so that scene has to be an AppSceneBase.
		SceneManager.PreFadeCallback.Add( scene.OnSceneChangePreFade, 137, true );
		int curtainType;
		switch( sceneName )
		{
		case Constants.SceneName.Battle:
		case Constants.SceneName.Result:
			curtainType = 2;
			break;
		default:
			curtainType = 3;
			break;
		}
		SceneManager.Load( sceneName, curtainType, false, argParam );
	}

	/// <summary>
	/// シーン遷移のフェード開始直前のイベント。
	/// </summary>
	private IEnumerator OnSceneChangePreFade(SceneEventArgs args)
	{
		SceneEventArgParam argParam = (SceneEventArgParam)args.Param;
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;

		// The menu showing now is saved so a later back returns to it. A plain switch with history
		// false drops an empty entry for the scene being left.
		if( argParam.history )
		{
			SceneHistory sceneHistory = sceneHistoryStack.Peek();
			sceneHistory.Push( scene.m_CurrentMenuID, false );
		}
		else if( !argParam.back && 0 < sceneHistoryStack.Count )
		{
			SceneHistory sceneHistory = sceneHistoryStack.Peek();
			if( sceneHistory.IsEmpty )
			{
				sceneHistoryStack.Pop();
			}
		}

		// 指定シーン初期化リクエスト開始。
		initRequestCoroutine = AppHttpRequest.SceneChangeRequest( args.SceneName, argParam.param,
			(response0)=>
			{
				initResponseData = response0;
			},
			(errNo, response1)=>
			{
				return false;
			}
		);

		// The next scene's OnSceneLoad reads this. When param is null, that scene builds a fresh
		// one through its own CreateSceneControlParam.
		s_CtrlParam = argParam.param;

		yield break;
	}

	/// <summary>
	/// メニューオープン。
	/// </summary>
	/// <param name="menuID">メニューID。</param>
	/// <param name="waitCloseMenu">オープン前に現在開いているメニューを閉じる待ちを行うか。</param>
	/// <param name="history">履歴に保存するか。</param>
	public static void OpenMenu(int menuID, bool waitCloseMenu=true, bool history=true, bool sameMenu=false)
	{
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;

		// A second request before OpenMenuSequence finishes is dropped with a warning.
		if( scene.m_IsMenuOpening )
		{
			DWDebug.LogWarning( "メニュー切替中の別メニューオープン要求。" );
			return;
		}
		scene.m_IsMenuOpening = true;

		// Matched by the Unlock at the end of OpenMenuSequence.
		DWInput.Lock();
		// The menu being left is pushed, not the new one. For example, with menu 3 showing,
		// OpenMenu(5) pushes 3 and sets the current ID to 5, so BackMenu pops 3 and reopens it.
		if( history )
		{
			SceneHistory sceneHistory = sceneHistoryStack.Peek();
			sceneHistory.Push( scene.m_CurrentMenuID, sameMenu );
		}
		scene.m_CurrentMenuID = menuID;
		scene.StartCoroutine( scene.OpenMenuSequence(menuID, waitCloseMenu, sameMenu) );
	}
	private IEnumerator OpenMenuSequence(int menuID, bool waitCloseMenu, bool sameMenu)
	{
		// 必要なら現在開いているメニューを閉じるのを待つ。
		if( waitCloseMenu )
		{
			yield return this.StartCoroutine( this.m_MenuManager.CloseMenus() );
			// ここに^置かないと2回目以降に開くメニューのアニメーションが行われないので置く。
			if( sameMenu )
			{
				yield return null;
			}
		}

		// 指定メニューを開く。
		this.m_WaitMenuOpen = true;
		Action callback = null;
		callback = () =>
		{
			this.m_MenuManager.OnOpenedMenu -= callback;
			this.m_WaitMenuOpen = false;
		};
		this.m_MenuManager.OnOpenedMenu += callback;
		if( this.OpenMenuCore(menuID) )
		{
			while( this.m_WaitMenuOpen )
			{
				yield return null;
			}
		}
		else
		{
			this.m_MenuManager.OnOpenedMenu -= callback;
			this.m_WaitMenuOpen = false;
		}

		DWInput.Unlock();
		this.m_IsMenuOpening = false;
	}

	/// <summary>
	/// メニューオープン。
	/// </summary>
	/// <param name="menuID">メニューID。</param>
	public static void OpenDialog(int menuID)
	{
		// Unlike OpenMenu, this has no busy guard, records no history and leaves m_CurrentMenuID
		// unchanged.
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		DWInput.Lock();
		scene.StartCoroutine( scene.OpenDialogSequence(menuID) );
	}
	private IEnumerator OpenDialogSequence(int menuID)
	{
		// 指定ダイアログを開く。
		this.m_WaitMenuOpen = true;
		Action callback = null;
		callback = () =>
		{
			this.m_MenuManager.OnOpenedMenu -= callback;
			this.m_WaitMenuOpen = false;
		};
		this.m_MenuManager.OnOpenedMenu += callback;
		if( this.OpenDialogCore(menuID) )
		{
			// Waits at most one second of unscaled time, so a zero time scale cannot stall it.
			// After a timeout the flag is cleared and input is unlocked anyway.
			float start = Time.unscaledTime;
			while( this.m_WaitMenuOpen && Time.unscaledTime-start<1.0f )
			{
				yield return null;
			}
			if( this.m_WaitMenuOpen )
			{
				DWDebug.Log( "ダイアログオープン待ちタイムアウト。scene={0} menuID={1}", SceneManager.CurrentSceneName, menuID );
				this.m_WaitMenuOpen = false;
			}
		}
		else
		{
			this.m_MenuManager.OnOpenedMenu -= callback;
			this.m_WaitMenuOpen = false;
		}

		DWInput.Unlock();
	}

	/// <summary>
	/// メニュー戻り。
	/// </summary>
	public static void BackMenu(int backNum = 1, bool waitCloseMenu=true)
	{
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;

		if( scene.m_IsMenuOpening )
		{
			DWDebug.LogWarning( "メニュー切替中の別メニューオープン要求。" );
			return;
		}
		if( SceneManager.IsLoading )
		{
			DWDebug.LogWarning( "シーン遷移中のバックボタン切替要求。" );
			return;
		}
		bool ret = true;
		string sceneName = null;
		int menuID = 0;
		bool sameMenu = false;
		AppSceneBase.SceneControlParam sceneParam = null;
		// Each step consumes one history entry through GetBackMenuData. If any step returns a
		// scene, the result is a scene change to the last scene returned, with the menu ID from
		// the last step. If a step finds nothing, nothing is opened.
		for( int i=0; i<backNum; i++ )
		{
			string scene_;
			SceneControlParam param;
			int menuID_;
			bool sameMenu_;
			if( !GetBackMenuData(out scene_, out param, out menuID_, out sameMenu_) )
			{
				ret = false;
				break;
			}
			else
			{
				if( !string.IsNullOrEmpty(scene_) )
				{
					sceneName = scene_;
					sceneParam = param;
				}
				menuID = menuID_;
				sameMenu = sameMenu_;
			}
		}
		if( ret )
		{
			if( string.IsNullOrEmpty(sceneName) )
			{
				OpenMenu( menuID, waitCloseMenu, false, sameMenu );
			}
			else
			{
				// history false keeps OnSceneChangePreFade from pushing, and OnSceneLoad then
				// reuses the previous scene's entry.
				ChangeScene( sceneName, false, menuID, sceneParam, true );
			}
		}
	}

	private static bool GetBackMenuData(out string sceneName, out SceneControlParam sceneParam, out int menuID, out bool sameMenu)
	{
		sceneName = null;
		sceneParam = null;
		menuID = 0;
		sameMenu = false;

		// Menus in the current scene are stepped back first. Only when none are left is its entry
		// popped, and the previous scene is returned with its last menu, or 0 if it had none. A
		// lone scene entry with no menus gives false.
		if( 0 < sceneHistoryStack.Count )
		{
			SceneHistory currSceneHistory = sceneHistoryStack.Peek();
			if( currSceneHistory.IsEmpty )
			{
				if( 1 < sceneHistoryStack.Count )
				{
					sceneHistoryStack.Pop();
					SceneHistory prevSceneHistory = sceneHistoryStack.Peek();
					int id = 0;
					SceneControlParam param = prevSceneHistory.param;
					if( !prevSceneHistory.IsEmpty )
					{
						id = prevSceneHistory.Pop().menuID;
					}
					sceneName = prevSceneHistory.sceneName;
					sceneParam = param;
					menuID = id;
					return true;
				}
			}
			else
			{
				MenuHistory menuHistory = currSceneHistory.Pop();
				sceneName = null;
				sceneParam = null;
				menuID = menuHistory.menuID;
				sameMenu = menuHistory.sameMenu;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// メニュー履歴をクリア。
	/// </summary>
	public static void ClearMenuHistory()
	{
		// Keeps only the top entry, emptied of menus, and only if it names the current scene.
		// Otherwise the stack ends up empty.
		if( 0 < sceneHistoryStack.Count )
		{
			SceneHistory sceneHistory = sceneHistoryStack.Pop();
			sceneHistoryStack.Clear();
			if( SceneManager.CurrentSceneName == sceneHistory.sceneName )
			{
				sceneHistory.menuHistoryStack.Clear();
				sceneHistoryStack.Push( sceneHistory );
			}
		}
	}

	/// <summary>
	/// 再起動。
	/// </summary>
	public static void Reboot()
	{
		// Clears dialogs, caches, static history, parameters, the pending request and the callback
		// guard, so the title scene starts without earlier state.
		DialogManager.ClearReserve();
		DialogManager.CloseAll();
		TextureManager.ClearCacheAll();
		AppUtil.StopCurrentSound( "SE", 0f );

		sceneHistoryStack.Clear();
		s_CtrlParam = null;
		initRequestCoroutine = null;
		initResponseData = null;
		GlobalMenu.Clear();
		isAddAssetBundleLoadCallback = false;
		DWResources.UnloadAssetBundleAll();
		AppHttpRequest.ResetHomeTelopRequestTime();
		// Lock calls can be stacked, since each OpenMenu and OpenDialog adds one, so Unlock is
		// repeated until input is free.
		while( DWInput.IsInputLock )
		{
			DWInput.Unlock();
		}
		SceneManager.Reboot( Constants.SceneName.Title, 1, null );
		// Added after the reboot request. OnFadeOutReboot waits one frame before clearing dialogs.
		SceneManager.PreLoadCallback.Add( OnFadeOutReboot, 0, true );
	}

	/// <summary>
	/// 再起動前のイベント。
	/// </summary>
	private static IEnumerator OnFadeOutReboot(SceneEventArgs args)
	{
		yield return null;
		DialogManager.Clear();
	}
}
