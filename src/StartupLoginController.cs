/*
 * Runs the login step on a caller's MonoBehaviour. With no stored user ID it creates a new account
 * or takes over one by transfer code; otherwise it authenticates with the saved pass phrase. Each
 * request stores the server's IDs and token in RuntimeData and records the result code in
 * LastHttpErrorCode. Authentication and transfer then run a startup step that restores purchases
 * and, on the first login only, waits for the push registration started alongside the login and
 * sends the device token. All state is static, so a later call replaces the flag and pending
 * registration of an earlier one.
 */
using UnityEngine;
using System.Collections;
using VelveRix;

public static class StartupLoginController
{
	/// <summary>
	/// Counts LoginSequence calls and is never reset here; device registration is tied to the first
	/// call only.
	/// </summary>
	private static int	loginCount					= 0;
	/// <summary>
	/// Flag from the latest LoginSequence call, returned by each request's error callback.
	/// </summary>
	private static bool	ignoreHttpError				= false;
	/// <summary>
	/// Set in StartLoginSequence, then awaited and cleared by StartupSequence.
	/// </summary>
	private static Coroutine pushNotificationRegisterCoroutine	= null;

	// 最後に受け取った通信エラーコード
	public static int LastHttpErrorCode { get; private set; }

	/// <summary>
	/// ログインシーケンス
	/// </summary>
	public static Coroutine LoginSequence(MonoBehaviour behaviour, string transferCode, bool _ignoreHttpError = false)
	{
		++loginCount;
		ignoreHttpError = _ignoreHttpError;

		// A user ID of 0 or less means there is no account yet: a null transferCode creates one,
		// and any other value takes over an existing one.
		if(RuntimeData.UserID <= 0)
		{
			if(transferCode == null)
			{
				return StartLoginSequence(behaviour, RequestLoginStartup(behaviour), false);
			}
			else
			{
				return StartLoginSequence(behaviour, RequestLoginTransfer(behaviour, transferCode), true);
			}
		}
		else
		{
			return StartLoginSequence(behaviour, RequestLoginAuth(behaviour), true);
		}
	}

	/// <summary>
	/// Makes the same choice as the overload above, but never takes the transfer path.
	/// </summary>
	public static Coroutine LoginSequence(MonoBehaviour behaviour, bool _ignoreHttpError = false)
	{
		++loginCount;
		ignoreHttpError = _ignoreHttpError;

		if(RuntimeData.UserID <= 0)
		{
			return StartLoginSequence(behaviour, RequestLoginStartup(behaviour), false);
		}
		else
		{
			return StartLoginSequence(behaviour, RequestLoginAuth(behaviour), true);
		}
	}

	public static Coroutine PushNotificationRegisterSequence(MonoBehaviour behaviour)
	{
		return behaviour.StartCoroutine(RegisterDeviceSequence());
	}

	public static void InterruptPushNotificationSequence(MonoBehaviour behaviour)
	{

	}

	/// <summary>
	/// ログイン共通処理シーケンス
	/// </summary>
	private static Coroutine StartLoginSequence(MonoBehaviour behaviour, IEnumerator routine, bool registerDevice)
	{
		// Registration starts only when loginCount is 1 and the path is auth or transfer; e.g. a
		// retried login has loginCount 2, stores null here, and StartupSequence then skips
		// registration.
		if(loginCount <= 1 && registerDevice == true)
		{
			//DeviceId取得失敗するかもしれないので最後にログイン処理に繋げる
			pushNotificationRegisterCoroutine = behaviour.StartCoroutine(RegisterDevice());
		}
		else
		{
			pushNotificationRegisterCoroutine = null;
		}

		return behaviour.StartCoroutine(routine);
	}

	private static IEnumerator RegisterDevice()
	{
		yield return PushNotificationManager.RegisterDevice();
	}

	/// <summary>
	/// サーバーへの新規ユーザーデータ生成シーケンス
	/// </summary>
	private static IEnumerator RequestLoginStartup(MonoBehaviour behaviour)
	{
		// パスフレーズの生成
		string passPhrase = System.Guid.NewGuid().ToString();

		// リクエスト
		RequestData_LoginStartup req = new RequestData_LoginStartup();
		req.device_id	= DWSystem.DeviceId;
		// A new GUID pass phrase is sent and, only when the request succeeds, saved locally with
		// the returned user ID.
		req.pass_phrase	= passPhrase;
		req.user_name	= TextData.GetText(160104);
		req.device_model = SystemInfo.deviceModel;
		req.os			= SystemInfo.operatingSystem;
		// New accounts get no StartupSequence. Save needs AccountManager to be loaded; otherwise
		// it only logs a warning and writes nothing.
		yield return AppHttpRequest.Send<ResponseData_LoginStartup>(APINames.LOGIN_STARTUP, req, (response) => {
			// エラーコード
			LastHttpErrorCode = response.response_code;
			// ランタイムに格納
			RuntimeData.UserID			= response.user_id;
			RuntimeData.AuthToken		= response.auth_token;
			RuntimeData.UserName		= response.user_name;
			RuntimeData.UserCode		= response.user_code;
			RuntimeData.FriendCode		= response.friend_code;
			RuntimeData.TransferCode    = response.transfar_code;
			// アカウント情報の保存
			AccountManager.Save(response.user_id, passPhrase);
			// AppsFlyerへユーザーID送信
			AppsFlyer.setCustomerUserID(RuntimeData.UserID.ToString());
			// AppLovinへユーザーID送信
			AppLovin.SetRewardedVideoUsername(RuntimeData.UserID.ToString());
		}, (errorCode, response) => {
			// エラーコード
			LastHttpErrorCode = errorCode;
			return ignoreHttpError;
		});
	}

	/// <summary>
	/// サーバーへの認証要求シーケンス
	/// </summary>
	private static IEnumerator RequestLoginAuth(MonoBehaviour behaviour)
	{
		// リクエスト
		RequestData_LoginAuth req	= new RequestData_LoginAuth();
		// Uses the pass phrase from local save data, which is empty until AccountManager.Load
		// succeeds.
		req.pass_phrase			= AccountManager.PassPhrase;
		req.device_model		= SystemInfo.deviceModel;
		req.os					= SystemInfo.operatingSystem;
		yield return AppHttpRequest.Send<ResponseData_LoginAuth>(APINames.LOGIN_AUTH, req, (response) => {
			// エラーコード
			LastHttpErrorCode = response.response_code;
			// ランタイムに格納
			RuntimeData.AuthToken	= response.auth_token;
			RuntimeData.UserName	= response.user_name;
			RuntimeData.UserCode	= response.user_code;
			RuntimeData.FriendCode	= response.friend_code;
			RuntimeData.TransferCode = response.transfar_code;
			// AppsFlyerへユーザーID送信
			AppsFlyer.setCustomerUserID(RuntimeData.UserID.ToString());
			// AppLovinへユーザーID送信
			AppLovin.SetRewardedVideoUsername(RuntimeData.UserID.ToString());
		}, (errorCode, response) => {
			// エラーコード
			LastHttpErrorCode = errorCode;
			return ignoreHttpError;
		});

		// StartupSequence runs only when RuntimeData holds an auth token after the request.
		if(!string.IsNullOrEmpty(RuntimeData.AuthToken))
		{
			yield return behaviour.StartCoroutine(StartupSequence());
		}
	}

	/// <summary>
	/// サーバーへの引き継ぎ要求シーケンス
	/// </summary>
	private static IEnumerator RequestLoginTransfer(MonoBehaviour behaviour, string transferCode)
	{
		// パスフレーズの生成
		string passPhrase = System.Guid.NewGuid().ToString();

		// リクエスト
		RequestData_LoginTransfer req = new RequestData_LoginTransfer();
		req.device_id		= DWSystem.DeviceId;
		req.pass_phrase		= passPhrase;
		req.transfer_code	= transferCode;
		req.device_model	= SystemInfo.deviceModel;
		req.os				= SystemInfo.operatingSystem;
		// On success the tutorial state is reset for the user, then progress, each sub tutorial
		// flag and any option data from the server are saved; the tutorial saves are started as
		// coroutines and not awaited.
		yield return AppHttpRequest.Send<ResponseData_LoginTransfer>(APINames.LOGIN_TRANSFER, req, (response) => {
			// エラーコード
			LastHttpErrorCode = response.response_code;
			// ランタイムに格納
			RuntimeData.UserID			= response.user_id;
			RuntimeData.AuthToken		= response.auth_token;
			RuntimeData.UserName		= response.user_name;
			RuntimeData.UserCode		= response.user_code;
			RuntimeData.FriendCode		= response.friend_code;
			RuntimeData.TransferCode    = response.transfar_code;
			// アカウント情報の保存
			AccountManager.Save(RuntimeData.UserID, passPhrase);
			// チュートリアル情報初期化
			TutorialManager.Initialize(RuntimeData.UserID);
			// チュートリアル進行情報の保存
			behaviour.StartCoroutine(TutorialManager.SaveProgress(response.tutorial_progress));
			// サブチュートリアル情報の保存
			if (response.sub_tutorial != null) {
				int progress = 0;
				while (progress < response.sub_tutorial.Length)
				{
					behaviour.StartCoroutine(TutorialManager.SaveSubTutorialClearFlag(response.sub_tutorial[ progress ]));
					++progress;
				}
			}
			// 設定情報の反映
			if (response.option_data != null) {
				SDUserData data = SaveDataAccessor<SDUserData>.Data;
				data.user.SetOptionData(response.option_data);
				SaveDataAccessor<SDUserData>.Data = data;
				SaveDataAccessor.Save(typeof(SDUserData));
			}
			// AppsFlyerへユーザーID送信
			AppsFlyer.setCustomerUserID(RuntimeData.UserID.ToString());
			// AppLovinへユーザーID送信
			AppLovin.SetRewardedVideoUsername(RuntimeData.UserID.ToString());
		}, (errorCode, response) => {
			// エラーコード
			LastHttpErrorCode = errorCode;
			return ignoreHttpError;
		});

		if(!string.IsNullOrEmpty(RuntimeData.AuthToken))
		{
			yield return behaviour.StartCoroutine(StartupSequence());
		}
	}

	/// <summary>
	/// サーバーからのスタートアップ情報受け取りシーケンス
	/// </summary>
	private static IEnumerator StartupSequence()
	{
		// Input stays locked from the purchase restore through device registration.
		DWInput.Lock();

		// 購入処理の再開チェック
		yield return AppPurchaseRequest.Restore();

		// 端末情報の登録
		if (loginCount <= 1)
		{
			if(pushNotificationRegisterCoroutine != null)
			{
				// Waits for the registration begun in StartLoginSequence so that RegisterId is
				// ready before the token is sent.
				yield return pushNotificationRegisterCoroutine;
				pushNotificationRegisterCoroutine = null;
			}
		
			if (PushNotificationManager.IsRegister)
			{
				RequestData_LoginRegisterDevice requestArgs = new RequestData_LoginRegisterDevice();
				requestArgs.device_token = PushNotificationManager.RegisterId;
				// The send is not awaited; the error callback warns for any code except 100001 and
				// returns true.
				AppHttpRequest.Send<ResponseData_LoginRegisterDevice>(APINames.LOGIN_REGISTERDEVICE, requestArgs, null, (errorCode, response) =>
					{
						if (errorCode != 100001)
						{
							VelveRix.DWDebug.LogWarning("プッシュ通知端末登録に失敗しました。");
						}
						return true;
					});
			}
		}

		DWInput.Unlock();
	}

	/// <summary>
	/// Performs the same registration as StartupSequence, but on demand and without the loginCount
	/// check.
	/// </summary>
	private static IEnumerator RegisterDeviceSequence()
	{
		yield return PushNotificationManager.RegisterDevice();

		if (PushNotificationManager.IsRegister)
		{
			RequestData_LoginRegisterDevice requestArgs = new RequestData_LoginRegisterDevice();
			requestArgs.device_token = PushNotificationManager.RegisterId;
			AppHttpRequest.Send<ResponseData_LoginRegisterDevice>(APINames.LOGIN_REGISTERDEVICE, requestArgs, null, (errorCode, response) =>
				{
					if (errorCode != 100001)
					{
						VelveRix.DWDebug.LogWarning("プッシュ通知端末登録に失敗しました。");
					}
					return true;
				});
		}
	}
}
