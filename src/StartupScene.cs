/*
 * Drives the startup scene. Account data and text tables load first, then wakeup, login and asset
 * cache checks run in parallel while a notice is shown. After the notice time the change to Title
 * begins. The fade-out step waits for the three tasks, reruns wakeup or login once on an
 * unexpected result code, and hands the cache result to Title.
 */
using UnityEngine;
using System.Collections;
using VelveRix;
using System.Collections.Generic;

public class StartupScene : AppSceneBase
{
	/// <summary>
	/// Seconds after fade-in before the change to Title starts.
	/// </summary>
	[SerializeField][DisplayName("課金注意文表示時間(秒)")]
	private float m_NoticeDisplayTime		= 1.5f;

	private Coroutine		m_WakeupCoroutine;
	private Coroutine		m_LoginCoroutine;
	private Coroutine		m_DataLoadCoroutine;
	/// <summary>
	/// True only when master data is cached and the asset check returns an empty list.
	/// </summary>
	private bool			m_ValidCacheExist;

	protected override void Awake()
	{
		base.Awake();
		SceneManager.PostLoadCallback.Add(OnStartupSceneLoad, (int)FinalConfig.SceneEventCallbackOrder.Higher);
		SceneManager.PostFadeCallback.Add(OnFadeIn);
	}

	private static IEnumerator OnStartupSceneLoad(SceneEventArgs args)
	{
		int accountIndex = -1;
		// アカウントデータの読み込み
		AccountManager.Load(accountIndex);

		// ロゴ表示前にデフォルトとTips、エラー文字が引数の文字列が含まれている
		// コードで使用するのでロードしておく
		yield return TextData.Load("Text/DefaultTextData", "Default");
		yield return TextData.Load("Text/TipsTextData", "Tips");
		yield return TextData.Load("Text/ErrorTextData", "Error");
	}

	protected override IEnumerator OnSceneLoad(SceneEventArgs args)
	{
		// 同期→認証→キャッシュチェック
		m_WakeupCoroutine = StartupInitController.WakeupSequence(this);

		// ログイン（起動時からスタートアップと並列に処理しておく）
		if(RuntimeData.UserID > 0)
		{
			// Only a stored user logs in here, with HTTP errors ignored; the result is checked
			// again in OnFadeOut.
			m_LoginCoroutine = StartupLoginController.LoginSequence(this, true);
		}

		// データ読み込み
		m_DataLoadCoroutine = StartCoroutine(DataLoadSequence());

		yield break;
	}

	private IEnumerator DataLoadSequence()
	{
		yield return MasterDataManager.LoadFromCache();

		// A master version of 0 or less means no cached master data, so no assets are checked.
		if(0 < MasterDataManager.MasterVersion)
		{
			List<AssetData> assetList = null;
			if (0 < RuntimeData.UserID)
			{
				TutorialManager.Initialize(RuntimeData.UserID);
				// Once progress reaches the battle step, all assets are checked; before that
				// only tutorial assets are, so the first download stays small.
				if(TutorialManager.IsFinished() || MainTutorialProgress.BATTLE <= TutorialManager.GetProgress())
				{
					// チュートリアル終了してたら全てのアセット確認
					assetList = MasterDataManager.GetAssetBundleMasterList();
					
				}
				else
				{
					//チュートリアルだけを該当
					assetList = MasterDataManager.GetTutorialAssetBundleMasterList();
				}
			}
			else
			{
				// ログインしてないときは全てのアセット確認
				assetList = MasterDataManager.GetAssetBundleMasterList();
			}
			
			AssetData[] noCacheList = null;
			yield return DWResources.CheckCachedAssetList(
				assetList.ToArray(),
				null,
				( list ) =>
			{
				noCacheList = list;
			}, true, true, 0.01f);
			
			// A null list or any uncached asset gives false; e.g. 2 uncached assets give false,
			// and an empty list gives true.
			m_ValidCacheExist = ((null == noCacheList) || (0 < noCacheList.Length))?
				false : true;
		}
		else
		{
			m_ValidCacheExist = false;
		}
	}

	private void OnFadeIn(SceneEventArgs args)
	{
		DWInput.Lock();
		StartCoroutine(WaitNoticeDisplay());
	}

	private IEnumerator WaitNoticeDisplay()
	{
		yield return new WaitForSeconds(m_NoticeDisplayTime);

		// フェードアウト開始
		SceneManager.PreLoadCallback.Add(OnFadeOut);

		var param					= new TitleScene.TitleSceneParam();
		param.validCacheExist		= m_ValidCacheExist;
		// The flag passed here may be set before DataLoadSequence finishes; OnFadeOut writes the
		// final value into the scene's CtrlParam.
		AppSceneBase.ChangeScene("Title", false, param : param);
	}

	private IEnumerator OnFadeOut(SceneEventArgs args)
	{
		// 少なくともUserIDが有効であること
		if(m_WakeupCoroutine != null)
		{
			yield return m_WakeupCoroutine;

			switch(StartupInitController.LastHttpErrorCode)
			{
			// Codes 1 and 100001 are accepted; any other code reruns the wakeup once, with false
			// as its second argument, and waits for it.
			case 1:
			case 100001:
				break;

			default:
				// 最後のエラーが通信関連（不信力、サーバーダウンの恐れがある、サーバーの時間にズレがある)エラーなら上書きしておく
				yield return StartupInitController.WakeupSequence(this, false);
				break;
			}
		}

		if(m_LoginCoroutine != null)
		{
			yield return m_LoginCoroutine;

			switch(StartupLoginController.LastHttpErrorCode)
			{
			case 1:
			case 100001:
				break;

			default:
			// 最後のエラーが通信関連（不信力、サーバーダウンの恐れがある、サーバーの時間にズレがある)エラーなら上書きしておく
				yield return StartupLoginController.LoginSequence(this, false);
				break;
			}
		}

		if(m_DataLoadCoroutine != null)
		{
			yield return m_DataLoadCoroutine;
		}

		var param					= AppSceneBase.CtrlParam as TitleScene.TitleSceneParam;
		if(param != null)
		{
			param.validCacheExist	= m_ValidCacheExist;
		}

		DWInput.Unlock();
	}
}
