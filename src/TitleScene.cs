/*
 * Runs the title screen. Initialization reuses a maintenance response already stored in the shared
 * scene parameter, or requests one if none is stored. It then registers a post-fade callback that
 * either plays the title call voice or opens the maintenance dialog. It also marks the offline
 * cache invalid when the saved master cache versions differ. Menu and dialog IDs from MenuType are
 * routed to TitleMenuManager. The static transitions chain the Download scene, OnDownloadFinish
 * and GotoHomeScene; GotoHomeScene starts a shared asset loading coroutine and registers OnFadeOut
 * as a pre-load callback that waits for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// インゲーム：タイトルシーンのクラス.
/// </summary>
public class TitleScene : AppSceneBase
{
	/// <summary>
	/// タイトルシーンで使用するパラメーター情報.
	/// </summary>
	public class TitleSceneParam : AppSceneBase.SceneControlParam
	{
		/// <summary>オフライン対応キャッシュの有効フラグ.</summary>
		public bool validCacheExist = true;
	}

	/// <summary>
	/// タイトルシーンで使用するパラメーター情報.
	/// </summary>
	public static TitleSceneParam Param { set { CtrlParam = value; } get { return CtrlParam as TitleSceneParam; } }

	/// <summary>
	/// メニュー管理クラスを取得する.
	/// </summary>
	private TitleMenuManager MenuManager { get { return m_MenuManager as TitleMenuManager; } }

	/// <summary>
	/// メニュー管理クラスのインスタンスを生成する.
	/// </summary>
	/// <returns>生成したメニュー管理クラスのインスタンス.</returns>
	protected override MenuManager CreateMenuManager()
	{
		return new TitleMenuManager();
	}

	/// <summary>
	/// コントロールパラメータのインスタンスを生成する.
	/// </summary>
	/// <returns>生成したコントロールパラメータクラスのインスタンス.</returns>
	protected override SceneControlParam CreateSceneControlParam()
	{
		return new TitleSceneParam();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override IEnumerator Initialize()
	{
		// A response already stored on Param skips the request; TitleTopController stores one
		// there when the resource check returns the maintenance error.
		ResponseData_TitleMaintenance maintenance_response = Param.initResponseData as ResponseData_TitleMaintenance;
		if( maintenance_response == null )
		{
			// The callback writes the response back into Param so OnFadeInMaintenance later reads
			// the same object; if no response arrives, maintenance_response stays null.
			yield return AppHttpRequest.Send(
				APINames.TITLE_MAINTENANCE,
				new RequestData_TitleMaintenance(),
				( ResponseData_TitleMaintenance _response ) => {
					TitleScene.Param.initResponseData = _response;
					maintenance_response = Param.initResponseData as ResponseData_TitleMaintenance;
				}
			);
		}
		// Only a non-null response with play_enable false diverts to the maintenance dialog; a
		// missing response is treated as playable.
		if( maintenance_response != null && !maintenance_response.play_enable )
		{
			// タイトル直行でメンテナンス発生時
			SceneManager.PostFadeCallback.Add( OnFadeInMaintenance );
		}
		else
		{
			// 通常でのタイトル表示
			SceneManager.PostFadeCallback.Add( OnFadeIn );
		}

		// オフライン対応キャッシュの有効なデータが存在しない場合は初回ダウンロード処理を発動
		if( !SaveDataAccessor<SDMasterCache>.IsLoaded )
		{
			SaveDataAccessor<SDMasterCache>.Load();
		}
		SDMasterCache cache = SaveDataAccessor<SDMasterCache>.Data;
		// A mismatch between version and asset_cache_version clears validCacheExist.
		// TitleTopController then opens the download confirmation even when the server reports no
		// update.
		if( cache.version != cache.asset_cache_version )
		{
			Param.validCacheExist = false;
		}
	}
	/// <summary>
	/// Static because the static GotoHomeScene starts the loader and OnFadeOut must find it after
	/// the scene has changed; OnFadeOut waits on it and then resets it to null.
	/// </summary>
	private static Coroutine loadAssetBundleRoutine = null;
	/// <summary>
	/// シーン・インのタイミング制御.
	/// </summary>
	/// <param name="args">コールバック引数.</param>
	void OnFadeIn( SceneEventArgs args )
	{
		PlayTitleCall();
	}

	/// <summary>
	/// シーン・インのタイミング制御.
	/// </summary>
	/// <param name="args">コールバック引数.</param>
	void OnFadeInMaintenance( SceneEventArgs args )
	{
		// Starts empty so the dialog still opens, with no text, when Param holds no maintenance
		// response.
		string message = string.Empty;
		var maintenance_response = Param.initResponseData as ResponseData_TitleMaintenance;
		if( maintenance_response != null )
		{
			message = maintenance_response.message;
		}
		( MenuManager as TitleMenuManager ).OpenMaintenanceDialog( message );
	}

	/// <summary>
	/// タイトルトップダイアログを開く
	/// </summary>
	protected override bool OpenMenuCore( int menuID )
	{
		// Only Top is handled as a menu; every other ID returns false so the caller knows nothing
		// opened.
		var type = (TitleScene.MenuType)menuID;
		switch( type )
		{
		case TitleScene.MenuType.Top:
			( MenuManager as TitleMenuManager ).OpenTitleTop();
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// コールをダウンロードダイアログを開く
	/// </summary>
	protected override bool OpenDialogCore( int menuID )
	{
		//ダイアログを生成
		switch( (TitleScene.MenuType)menuID )
		{
		case TitleScene.MenuType.DownloadConfirm:
			( MenuManager as TitleMenuManager ).OpenConfirmDownloadDialog();
			break;
		case TitleScene.MenuType.Transfer:
			( MenuManager as TitleMenuManager ).OpenTransferCodeInputDialog( OnInputTranferCode );
			break;
		case TitleScene.MenuType.CacheClearConfirm:
			( MenuManager as TitleMenuManager ).OpenConfirmCacheClearDialog();
			break;
		case TitleScene.MenuType.Support:
			( MenuManager as TitleMenuManager ).OpenSupportDialog();
			break;
		case TitleScene.MenuType.TransfarConfirm:
			( MenuManager as TitleMenuManager ).OpenTransferCodeConfirmDialog( null );
			break;
		case TitleScene.MenuType.Infomation:
			( MenuManager as TitleMenuManager ).OpenInfomationDialog( true, false, 0 );
			break;
		case TitleScene.MenuType.Maintenace:
			// Reuses the fade-in handler directly; it never reads its argument, so null is passed.
			OnFadeInMaintenance( null );
			break;
		case TitleScene.MenuType.StorageShortage:
			( MenuManager as TitleMenuManager ).OpenStorageShortageDialog();
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Menues the type.
	/// </summary>
	public enum MenuType : int
	{
		/// <summary>
		/// Top is 0 and the rest follow in order, so Maintenace is 7 and StorageShortage is 8;
		/// apart from Top, each value is handled by OpenDialogCore.
		/// </summary>
		Top = 0, // トップ
		DownloadConfirm, // 要ダウンロードダイアログ
		Transfer, // 引き継ぎ入力フォーム
		CacheClearConfirm,
		Support,
		TransfarConfirm,
		Infomation, // お知らせ
		Maintenace, // メンテナンス
		StorageShortage, // ストレージ不足
	}

	/// <summary>
	/// タイトルシーンのタイトルコール音再生処理.
	/// </summary>
	public void PlayTitleCall()
	{
		AssetData asset_data = StartupInitController.TitleCallAssetData;
		// Plays only the first content entry, and nothing when the title call asset data is null
		// or has no contents.
		if( asset_data != null && 0 < asset_data.ContentsList.Length )
		{
			VoicePlayer.Play( asset_data.ContentsList[0].AssetName, 1.0f, 1.0f );
		}
	}

	//================================================================================
	// 引き継ぎ処理
	//================================================================================
	/// <summary>
	/// 引継ぎを実行.
	/// </summary>
	/// <param name="code">引継ぎコード.</param>
	private void OnInputTranferCode( string code )
	{
		StartCoroutine( LoginSequence( code ) );
	}

	/// <summary>
	/// ログインシーケンス
	/// </summary>
	private IEnumerator LoginSequence( string code)
	{
		// A null code runs the plain login; a non-null code runs the login with the transfer code.
		if( code == null )
		{
			yield return StartupLoginController.LoginSequence( this, false );
		}
		else
		{
			yield return StartupLoginController.LoginSequence( this, code, false );
			// Any error code other than 1 counts as failure: the transfer input dialog is reopened
			// and the download step is skipped.
			if( StartupLoginController.LastHttpErrorCode != 1 )
			{
				// 失敗
				OpenDialog( (int)MenuType.Transfer );
				yield break;
			}
			else
			{
				// ここで引き継ぎ完了を通知する
				bool opening = true;
				( MenuManager as TitleMenuManager ).OpenTransferCpmpleteDialog(
					delegate(){ opening = false; }
				);
				// Polls each frame until the completion dialog's callback clears the flag, so the
				// download scene starts only after that dialog closes.
				while( opening ) { yield return null; }
			}
		}
		GotoDownloadScene();
	}

	//================================================================================
	// シーン遷移（静的メソッドで直接呼べるようにしている）
	//================================================================================
	/// <summary>
	/// 次のシーンへコンバート.
	/// </summary>
	public static void GotoHomeScene()
	{
		// Started on DWSystem's instance rather than on this scene, so the coroutine keeps running
		// across the scene change.
		loadAssetBundleRoutine = DWSystem.Instance.StartCoroutine( LoadAssetBundles() );
		SceneManager.PreLoadCallback.Add( OnFadeOut );

		// チュートリアルを終了していない場合は強制的に該当シーンに飛ばす
		TutorialManager.Initialize( RuntimeData.UserID );
		// Example: saved progress 2 gives next progress 4, which GetNextProgressSceneName maps to
		// Tutorial; progress 99 or more goes to Home.
		if( !TutorialManager.IsFinished() )
		{
			AppSceneBase.ChangeScene( TutorialManager.GetNextProgressSceneName(), false );
		}
		else
		{
			AppSceneBase.ChangeScene( "Home", false );
		}
	}


	/// <summary>
	/// 次のシーンへコンバート.
	/// </summary>
	public static void GotoDownloadScene()
	{
		var param = new DownloadScene.DownloadSceneParam();
		// Creating the iterator does not run its body; nothing happens until whoever holds
		// downloadFinishRoutine advances it.
		param.downloadFinishRoutine = OnDownloadFinish();
		AppSceneBase.ChangeScene( "Download", false, 0, param );
	}

	/// <summary>
	/// ダウンロード完了時の処理.
	/// </summary>
	private static IEnumerator OnDownloadFinish()
	{
		// Waits one frame before starting the home transition.
		yield return null;
		GotoHomeScene();
	}


	/// <summary>
	/// シーンおよびメニュー遷移時で共通して使用するアセット群を全展開する
	/// </summary>
	private static IEnumerator LoadAssetBundles()
	{
		// DW_Resourcesにアセットバンドル情報をセットする
		DWResources.RegistAssetData( MasterDataManager.GetAssetBundleMasterList().ToArray() );

		// manifestはここでだけ展開する
		yield return DWResources.LoadManifest( MasterDataManager.GetAssetBundleManifest() );

		// Names with no asset bundle master entry are skipped without being counted, so the wait
		// below covers only the bundles actually requested.
		string[] assetNames = { "scene/common_prefab.unity3d", "se.unity3d", "textsetting.unity3d", "advsetting.unity3d", "soundsetting.unity3d" };
		int reqCount = 0;
		int loadCount = 0;

		AssetData assetData;
		foreach( var name in assetNames )
		{
			assetData = MasterDataManager.GetAssetBundleMaster( name );
			if( assetData != null )
			{
				reqCount++;
				// Each load callback increments the loadCount local captured by the lambda.
				DWResources.OnLoadAssetDelegate callback = ( DWResources.LoadedAssetBundle loaded ) => loadCount++ ;
				DWResources.LoadAssetBundle( assetData, callback );
			}
		}
		// Yields a frame at a time until the callback count reaches the request count; with
		// nothing requested, it falls straight through.
		while( reqCount > loadCount ) { yield return null; }

		// リソースをアンロードしてから展開
		TextData.Unload( "Default" );
		TextData.Unload( "Tips" );
		TextData.Unload( "Error" );

		yield return TextData.Load( "Text/DefaultTextData", "Default" );
		yield return TextData.Load( "Text/TipsTextData", "Tips" );
		yield return TextData.Load( "Text/ErrorTextData", "Error" );

		yield return DWResources.Load( "Settings/AdvSetting", null );
		yield return DWResources.Load( "Settings/SoundSetting", null );

		// Setting系統はここでアンロード
		DWResources.UnloadAssetBundle( "textsetting.unity3d" );
		DWResources.UnloadAssetBundle( "advsetting.unity3d" );
		DWResources.UnloadAssetBundle( "soundsetting.unity3d" );
	}

	/// <summary>
	/// シーン遷移前の処理
	/// </summary>
	private static IEnumerator OnFadeOut( SceneEventArgs args )
	{
		// With no loader running, the callback finishes at once; otherwise the transition waits
		// until the asset loading ends.
		if( loadAssetBundleRoutine != null )
		{
			yield return loadAssetBundleRoutine;
		}
		loadAssetBundleRoutine = null;
	}
}
