/*
 * Runs the first-time download scene. It saves master data from the server response, caches the
 * first voice bundles for the tutorial, downloads the remaining asset bundles and then records the
 * cache version. Initialize starts DownloadSequence and keeps its coroutine handle. After the fade
 * finishes, WaitDownloadSequence waits on that handle and then either starts the caller's finish
 * routine or changes to Home. DownloadSequence and the download callbacks write the phase,
 * progress and file counts into the static Param. Errors open dialogs in DownloadMenuManager,
 * whose buttons call DownloadRestart or DownloadCancel. The screen is kept awake for the life of
 * the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// 初回ダウンロードシーン.
/// </summary>
public class DownloadScene : AppSceneBase
{
	/// <summary> 遷移制御情報. </summary>
	public class DownloadSceneParam : SceneControlParam
	{
		/// <summary>
		/// If set, this routine runs on DWSystem in place of the change to Home once the download
		/// ends.
		/// </summary>
		public System.Collections.IEnumerator	downloadFinishRoutine = null;
		/// <summary>
		/// DownloadSequence moves this through LoadMaster, CheckAssetBundle, Download and Finish in
		/// that order.
		/// </summary>
		public Phase							currentPhase = Phase.Start;
		/// <summary>
		/// Set true after the first-voice check, even when nothing needed downloading.
		/// </summary>
		public bool								isDownloadedFirstVoice = false;
		/// <summary>
		/// Stays true when no download-voice bundle was in the fetch list. Otherwise it becomes
		/// true only on ExtractFinish with at least one file counted.
		/// </summary>
		public bool								isDownloadedDownloadVoice = false;
		/// <summary>
		/// Holds every first-voice bundle found in the asset bundle master, cached earlier or not.
		/// </summary>
		public List< AssetData >						preloadVoiceList = null;
		/// <summary>
		/// Holds the bundles for the DOWNLOAD_1 to DOWNLOAD_3 voices. It is only filled when the
		/// main check found something to download.
		/// </summary>
		public List< AssetData >						voiceList = null;
		/// <summary>
		/// A 0 to 1 ratio whose meaning depends on the stage; DownloadSequence and the callbacks
		/// each rescale it.
		/// </summary>
		public float							currentProgress = 0.0f;
		public int								totalDownloadNum = 0;
		public int								currentDownloadNum = 0;
		/// <summary>
		/// totalDownloadNum and tmpDownloadNum follow every download notice. currentDownloadNum
		/// copies tmpDownloadNum at once for plain files, but waits until ExtractFinish for zip
		/// archives.
		/// </summary>
		public int								tmpDownloadNum = 0;
	}
	/// <summary> zip展開に割り当てる進捗率. </summary>
	private const float ZIP_PROGRESS_RATE = 0.3f; // zipダウンロード終了時の持ちの進捗率
	/// <summary> フェーズ. </summary>
	public enum Phase
	{
		/// <summary> スタート. </summary>
		Start = 0,
		/// <summary> マスタロード. </summary>
		LoadMaster,
		/// <summary> アセットバンドル確認. </summary>
		CheckAssetBundle,
		/// <summary> ダウンロード. </summary>
		Download,
		/// <summary> 終了. </summary>
		Finish,
	}
	/// <summary> メニュー遷移種別. </summary>
	public enum MenuType
	{
		/// <summary>
		/// This is the only value OpenMenuCore acts on.
		/// </summary>
		Top = 0,
	}
	//==============================================================================
	//変数:
	//==============================================================================
	private UnityEngine.Coroutine	m_DownloadRoutine = null;
	//==============================================================================
	//プロパティ:
	//==============================================================================

	/// <summary> シーン遷移情報. </summary>
	public new static DownloadSceneParam Param
	{
		// A direct cast, so it throws if CtrlParam holds any other param type.
		get	{ return (DownloadSceneParam)CtrlParam; }
		set	{ CtrlParam = value; }
	}
	//==============================================================================
	/// <summary> メニュー管理クラスの取得. </summary>
	private new DownloadMenuManager MenuManager
	{
		get { return (DownloadMenuManager)m_MenuManager; }
	}
	//==============================================================================
	//初期化:
	//==============================================================================
	protected override void Awake()
	{
		base.Awake();
		// Waiting for the download, and so leaving the scene, starts only after the scene's fade
		// has completed.
		SceneManager.PostFadeCallback.Add( OnSceneFadeFinish, 0 );

		// Prevents the screen from sleeping during a long download; OnDestroy restores the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	//==============================================================================
	private void OnDestroy()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	//==============================================================================
	/// <summary> メニュー管理クラスの生成. </summary>
	/// <returns> 生成したメニュー管理クラス. </returns>
	protected override MenuManager CreateMenuManager()
	{
		return new DownloadMenuManager();
	}
	//==============================================================================
	/// <summary> シーン遷移制御クラスの作成. </summary>
	protected override SceneControlParam CreateSceneControlParam()
	{
		return new DownloadSceneParam();
	}
	//==============================================================================
	//初期化：
	//==============================================================================
	/// <summary> 初期化. </summary>
	protected override IEnumerator Initialize()
	{
		// With any other response type nothing is started and m_DownloadRoutine stays null, so
		// WaitDownloadSequence moves on at once.
		ResponseData_DownloadMasterData response = Param.initResponseData as ResponseData_DownloadMasterData;
		if( response != null )
		{
			m_DownloadRoutine = StartCoroutine( DownloadSequence( response ) );
		}
		yield break;
	}
	//==============================================================================
	//イベント:
	//==============================================================================
	private void OnSceneFadeFinish( SceneEventArgs args )
	{
		StartCoroutine( WaitDownloadSequence() );
	}
	//==============================================================================
	//メソッド:
	//==============================================================================
	/// <summary> メニューを開く. </summary>
	protected override bool OpenMenuCore( int menuID )
	{
		MenuType menuType = (MenuType)menuID;
		switch( menuType )
		{
		case MenuType.Top:
			MenuManager.OpenDownloadTop();
			break;
		}
		// Returns true for every menuID, including values outside MenuType.
		return true;
	}
	//==============================================================================
	/// <summary>
	/// ダウンロード終了待ち
	/// </summary>
	private IEnumerator WaitDownloadSequence()
	{
		if( m_DownloadRoutine != null )
		{
			// Yielding the Coroutine handle suspends this routine until DownloadSequence has
			// ended.
			yield return m_DownloadRoutine;
		}

		if( Param.downloadFinishRoutine != null )
		{
			// The routine runs on DWSystem rather than on this scene, so in Unity it is not
			// stopped when this scene's object goes away.
			DWSystem.Instance.StartCoroutine( Param.downloadFinishRoutine );
			yield break;
		}
		else
		{
			ChangeScene( "Home" );
			yield break;
		}
	}
	//==============================================================================
	/// <summary> ダウンロード処理. </summary>
	private IEnumerator DownloadSequence( ResponseData_DownloadMasterData response )
	{
		Param.currentPhase = Phase.LoadMaster;
		// During LoadMaster, the progress of loading and saving master data fills the whole 0 to 1
		// range.
		yield return MasterDataManager.LoadAndSave( response, ( float progress ) =>
		{
			Param.currentProgress = progress;
		} );

		// A version mismatch is only logged, and the sequence goes on.
		if( MasterDataManager.MasterVersion != response.current_master_version )
		{
			DWDebug.LogError( "failed master data load." );
		}

		//--- 先頭ボイス(チュートリアル用)	---//
		Param.currentPhase = Phase.CheckAssetBundle;

		string voiceAssetNames = MasterDataManager.GetConstantMaster<string>("download_first_voice_resource");
		// The constant is a comma-separated list of bundle names. Each name gets ".unity3d"
		// appended, and names missing from the asset bundle master are skipped.
		string[] tmpVoiceList = voiceAssetNames.Split( ',' );

		List<AssetData> voiceAssetList = new List< AssetData >( tmpVoiceList.Length );

		foreach( string name in tmpVoiceList )
		{
			AssetData tmpAsset = MasterDataManager.GetAssetBundleMaster( name + ".unity3d" ); 	//音用アセットバンドル
			if( tmpAsset != null )
			{
				voiceAssetList.Add( tmpAsset );
			}
		}

		{
			AssetData[] downloadList = null;
			// The callback receives the entries that still need fetching.
			yield return DWResources.CheckCachedAssetList
			(
				voiceAssetList.ToArray(),
				null,
				( AssetData[] list ) =>
				{
					downloadList = list;
				},
				simpleCheck: false
			);

			// A null or empty list means every first-voice bundle is already cached.
			if( ( downloadList != null ) && ( 0 < downloadList.Length ) )
			{
				DownloadAssetEvent callback = new DownloadAssetEvent();
				callback.OnNotify = null;
				callback.OnError = null;
				callback.OnProgress = ( DownloadAssetEvent.ProgressType type, AssetData asset, float progress ) =>
				{
					if( type != DownloadAssetEvent.ProgressType.Download )
					{
						return;
					}

					// 先頭ボイスのダウンロードは全体の10%として扱う
					Param.currentProgress = progress * 0.1f;
				};

				yield return DWResources.DownloadAndCacheAssetList( downloadList, callback );
			}
		}

		Param.isDownloadedFirstVoice = true;
		Param.preloadVoiceList = voiceAssetList;

		// 通常ダウンロード対象のアセット一覧（先頭ボイス以外）
		List<AssetData> tmpAssetList = null;

		TutorialManager.Initialize( RuntimeData.UserID );
		// When the tutorial is finished or has reached BATTLE (4), the full bundle list is used.
		// At SELECT_FORCE (3) or earlier, only the tutorial list is used.
		if( TutorialManager.IsFinished() || MainTutorialProgress.BATTLE <= TutorialManager.GetProgress()  )
		{
			tmpAssetList = MasterDataManager.GetAssetBundleMasterList();
		}
		else
		{
			// チュートリアル時点で必要なモデルファイルのみ取得
			tmpAssetList = MasterDataManager.GetTutorialAssetBundleMasterList();
		}

		AssetData[] assetList = tmpAssetList.ToArray();

		{
			AssetData[] downloadList = null;
			yield return DWResources.CheckCachedAssetList
			(
				assetList,
				( float progress ) =>
				{
					// The check fills the remaining 90% after the first voices. For example, a
					// check at 0.5 shows as 0.1 + 0.45 = 0.55.
					Param.currentProgress = 0.1f + ( progress * 0.9f );
				},
				( AssetData[] list ) =>
				{
					downloadList = list;
				},
				simpleCheck: false
			);

			if( ( downloadList != null ) && ( 0 < downloadList.Length ) )
			{
				//---	取得対象から削除（先頭ボイス以外）	---//
				List< AssetData > voiceList = new List< AssetData >();
				// voiceCheck holds plain resource names, matched against the asset name of each
				// bundle's first content. voiceList holds the bundles looked up under "voice/".
				HashSet< string > voiceCheck = new HashSet< string >();

				int[] voiceTypeList = new int[]{ VoiceType.DOWNLOAD_1, VoiceType.DOWNLOAD_2, VoiceType.DOWNLOAD_3 };
				foreach( int voiceType in voiceTypeList )
				{
					List< UnitVoiceMaster > tmpList = MasterDataManager.GetUnitVoiceMasterList( voiceType );
					if( ( tmpList != null ) && ( 0 < tmpList.Count ) )
					{
						foreach( UnitVoiceMaster voiceMaster in tmpList )
						{
							if( string.IsNullOrEmpty( voiceMaster.resource ) == false )
							{
								// The name is added even when the bundle lookup below finds
								// nothing.
								voiceCheck.Add( voiceMaster.resource );

								AssetData tmpAsset = MasterDataManager.GetAssetBundleMaster( "voice/" + voiceMaster.resource + ".unity3d" ); 	//音用アセットバンドル
								if( tmpAsset != null )
								{
									voiceList.Add( tmpAsset );
								}
							}
						}
					}
				}

				Param.voiceList = voiceList;

				//---	ダウンロードボイスをダウンロードリストの先頭に移動	---//
				Param.isDownloadedDownloadVoice = true;

				// Scanning from the end, the last matching voice bundle is swapped to index 0, and
				// only that one is moved. For example, [a, v1, b, v2] becomes [v2, v1, b, a].
				for( int i = downloadList.Length - 1; i >= 0; i-- )
				{
					AssetData tmpAsset = downloadList[ i ];

					// Bundles with an empty contents list never match; only the first content
					// entry is compared.
					if( ( 0 < tmpAsset.ContentsList.Length ) && ( voiceCheck.Contains( tmpAsset.ContentsList[ 0 ].AssetName ) ) )
					{
						Param.isDownloadedDownloadVoice = false;

						AssetData tmp = downloadList[ 0 ];
						downloadList[ 0 ] = downloadList[ i ];
						downloadList[ i ] = tmp;

						break;
					}
				}

				Param.currentPhase = Phase.Download;

				DownloadAssetEvent callback = new DownloadAssetEvent();
				// These handlers replace the 10% and 90% scaling: progress and counts now follow
				// the rules in OnDownloadProgress and OnDownloadNotify.
				callback.OnProgress = OnDownloadProgress;
				callback.OnNotify = OnDownloadNotify;
				callback.OnError = OnDownloadError;


				yield return DWResources.DownloadAndCacheAssetList( downloadList, callback );
			}
		}

		// 古いアセットを削除
		yield return null;
		if ( !SaveDataAccessor<SDMasterCache>.IsLoaded )
		{
			SaveDataAccessor<SDMasterCache>.Load();
		}
		// Stores the master version just loaded as the version of the asset cache.
		SaveDataAccessor<SDMasterCache>.Data.asset_cache_version = response.current_master_version;
		if ( !SaveDataAccessor<SDMasterCache>.Save() )
		{
			// 保存に失敗した場合は次回起動時に再度消去を試みる。
		}

		Param.currentPhase = Phase.Finish;
	}
	//==============================================================================
	/// <summary> ダウンロードの進捗. </summary>
	private void OnDownloadProgress( DownloadAssetEvent.ProgressType type, AssetData asset, float progress )
	{
		switch( type )
		{
		case DownloadAssetEvent.ProgressType.Download:
			// Plain files fill the whole range. Zip downloads fill only the first 70% and leave
			// 30% for extraction, so a zip at 0.5 shows as 0.35.
			if( asset.DownloadFileInfo.FileType != AssetData.Type.ZipArchive )
			{
				Param.currentProgress = progress;
			}
			else
			{
				Param.currentProgress = progress * ( 1.0f - ZIP_PROGRESS_RATE );
			}
			break;
		}
	}
	//==============================================================================
	/// <summary> ダウンロードの通達. </summary>
	private void OnDownloadNotify( DownloadAssetEvent.NotifyType type, AssetData asset, object param )
	{
		switch( type )
		{
		case DownloadAssetEvent.NotifyType.DownloadStart:
		case DownloadAssetEvent.NotifyType.DownloadOne:
			{
				// These two notices must carry ArgsDownload, or the cast throws.
				var args = (DownloadAssetEvent.ArgsDownload)param;

				Param.totalDownloadNum = args.totalCount;
				Param.tmpDownloadNum = args.downloadCount;
				if( asset != null )
				{
					if( asset.DownloadFileInfo.FileType != AssetData.Type.ZipArchive )
					{
						Param.currentDownloadNum = Param.tmpDownloadNum;
					}
				}
			}
			break;
		case DownloadAssetEvent.NotifyType.ExtractStart:
		case DownloadAssetEvent.NotifyType.ExtractOne:
			{
				var args = (DownloadAssetEvent.ArgsZipExtract)param;
				// Extraction fills the last 30%. For example, 5 of 10 files unpacked gives 0.7 +
				// 0.5 × 0.3 = 0.85.
				float extractRate = (float)args.uncompressCount / (float)args.totalCount;
				Param.currentProgress = ( 1.0f - ZIP_PROGRESS_RATE ) + ( extractRate * ZIP_PROGRESS_RATE );
			}
			break;
		case DownloadAssetEvent.NotifyType.ExtractFinish:
			Param.currentProgress = 1.0f;
			// Catches up the count that was held back for zip archives.
			Param.currentDownloadNum = Param.tmpDownloadNum;
			if( 1 <= Param.currentDownloadNum )
			{
				Param.isDownloadedDownloadVoice = true;
			}
			break;
		}
	}
	//==============================================================================
	/// <summary> ダウンロードエラー. </summary>
	private bool OnDownloadError( DownloadAssetEvent.ErrorType type, AssetData asset, object param )
	{
		switch( type )
		{
		case DownloadAssetEvent.ErrorType.DiskSizeShortage:
			{
				var args = ( DownloadAssetEvent.ArgsDiskSizeShortage )param;
				// Passes the shortfall in bytes: the needed total minus the free space.
				MenuManager.OpenDiskSizeShortageDialog( args.needTotalSize - args.freeSize );
			}
			break;
		case DownloadAssetEvent.ErrorType.DownloadError:
			MenuManager.OpenDownloadErrorDialog();
			break;
		}
		// Returns true for every error type, including ones not handled above.
		return	true;
	}
	//==============================================================================
	/// <summary> ダウンロードの再開. </summary>
	public void DownloadRestart()
	{
		DWResources.ResumeDownloadAndCacheAssetList();
	}
	//==============================================================================
	/// <summary> ダウンロードのキャンセル. </summary>
	public void DownloadCancel()
	{
		// Stops DownloadSequence and WaitDownloadSequence, which run on this scene, so neither can
		// go on to Home after the cancel.
		StopAllCoroutines();
		DWResources.CancelDownloadAndCacheAssetList();

		//--- タイトルシーンに戻る	---//
		var param = new TitleScene.TitleSceneParam();
		// Tells the title scene that no valid cache exists.
		param.validCacheExist = false;

		ChangeScene( "Title", false, 0, param );
	}
}
