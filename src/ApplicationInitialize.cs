/*
 * Sets up app-wide services when this object awakes and starts: purchasing, the ad SDK and its
 * listener object, texture cache limits, install tracking and the Android status bar. After Start
 * has finished, resuming from pause outside the listed scenes sends a login-resume request, unless
 * an error dialog is open or a purchase is being processed.
 */
using System.Collections;
using VelveRix;
using UnityEngine;

public class ApplicationInitialize : DWBehaviour
{
	private bool m_IsStarted;
	private void Awake()
	{
		AppPurchaseRequest.Initialize();
		// ディスク容量取得取得のオフセット値。
		NativeAccessor.StorageFreeSizeOffset = 1024*1024;	// 1MB。

		// Tootipはほぼ使われていないので非表示にする。
		UICamera.showTooltips = false;
		// AppLovinの初期化、ロードを行う。
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
		UnityEngine.GameObject appLovinEvent = new UnityEngine.GameObject("AppLovinEventListener");
		appLovinEvent.AddComponent<AppLovinEventListener>();
		// The listener sits beside this object, and SetUnityAdListener refers to it by this exact
		// name, so the two strings must match.
		appLovinEvent.transform.parent = this.transform.parent;
		AppLovin.SetUnityAdListener("AppLovinEventListener");

		RuntimeData.IsCheckRewardedVideo = false;
	}

	private IEnumerator Start()
	{
		// テクスチャキャッシュの総数を設定する。
		TextureManager.SetCacheTextureNumMax( 10, 100 );
		TextureManager.SetCacheTextureNumMax( 11, 10 );

		// AppsFlyer
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID(ApplicationSetting.BundleId);
		// One frame passes between setting the app ID and tracking the launch.
		yield return null;
		AppsFlyer.trackAppLaunch();
		AppsFlyer.setCurrencyCode("JPY");

		Screen.fullScreen = false;

		using( AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		using( var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
		{
			// The status bar change is posted to the Android UI thread through runOnUiThread.
			activity.Call( "runOnUiThread", new AndroidJavaRunnable( this.ChangeAndroidStatusBar ));
		}
		this.m_IsStarted = true;
	}
	private void ChangeAndroidStatusBar()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("velverix.plugin.HideStatusBar")) 
		{
			jc.CallStatic("onCreate");
		}
	}

	void OnCreateLinkConnecting(LinkPrefab linkPrefab, GameObject create)
	{
		// The connecting object is hidden before AppHttpRequest receives its controller.
		create.gameObject.SetActive( false );

		ConnectingController controller = create.GetComponent<ConnectingController>();
		if( null != controller )
		{
			AppHttpRequest.Initialize( controller );
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// m_IsStarted becomes true only at the end of Start, so pauses during startup are ignored.
		if( !m_IsStarted )
		{
			return;
		}
		if( !pause )
		{
			// シーン毎チェック
			string sceneName = SceneManager.CurrentSceneName;
			switch( sceneName )
			{
			case Constants.SceneName.Startup:
			case Constants.SceneName.Title:
			case Constants.SceneName.Download:
			case Constants.SceneName.Tutorial:
			case Constants.SceneName.Battle:
				return;
			}

			// エラーダイアログ表示中は何もしない。
			if( ErrorDialog.IsOpen )
			{
				return;
			}
			// 課金順序処理中は何もしない。
			if( AppPurchaseRequest.IsProcessing )
			{
				return;
			}

			// The response callback does nothing with the result.
			AppHttpRequest.Send<ResponseData_LoginResume>(APINames.LOGIN_RESUME, new RequestData_LoginResume(), 
				(response)=>
				{
				}
			);
		}
	}
}
