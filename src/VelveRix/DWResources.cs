/*
 * Loads asset bundles and resources for the application, and downloads, verifies and stores asset
 * files in local storage. RegistAssetData maps resource paths and bundle names to AssetData, and
 * Load resolves a path through OnResourcePathConvert, then either pulls the asset out of a bundle
 * or falls back to Resources.Load. A bundle load puts one WWW request per bundle name into
 * loadingAssetBundleWWW. One shared update coroutine moves each finished request into
 * loadedAssetBundles or downloadErrorAssetBundle, and waiting coroutines poll those dictionaries
 * every frame. Reference counts in LoadedAssetBundle decide when a bundle is unloaded, and without
 * a manifest loaded through LoadManifest no dependencies are resolved and bundle hashes fall back
 * to a default Hash128. The download, cache-check and cleanup routines run through Thread Ninja,
 * switching between a worker thread and the Unity main thread around Unity API calls.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ionic.Zip;
using CielaSpike;

namespace VelveRix
{
    /// <summary>
    /// リソース管理.
    /// </summary>
    public static class DWResources
    {
        #region délégués de la classe
        /// <summary>
        /// ロードコールバックデリゲート.
        /// </summary>
        /// <param name="bundle">ロード完了したアセットバンドル情報.</param>
        public delegate void OnLoadAssetDelegate(LoadedAssetBundle bundle);



        /// <summary>
        /// リソースpath変換デリゲート.
        /// </summary>
        /// <returns>リソースpathからアセットバンドル名への変換に成功したらtrue.</returns>
        /// <param name="path">リソースパス.</param>
        /// <param name="assetData">アセット名から変換したアセットデータ.</param>
        /// <param name="assetName">ResourceLoad用Path.</param>
        public delegate bool OnResourcePathConvertDelegate(string path, out AssetData assetData, out string assetName);

        /// <summary>
        /// ロード完了デリゲート.
        /// </summary>
        public delegate void LoadCompleteDelegate<T>(string path, T asset);
        #endregion // délégués de la classe



        #region Internal classes
        /// <summary>
        /// ロード済みアセットバンドル情報.
        /// </summary>
        public class LoadedAssetBundle
        {
            /// <summary>
            /// アセットバンドル名.
            /// </summary>
            private string m_BundleName;

            /// <summary>
            /// アセットバンドル.
            /// </summary>
            private AssetBundle m_AssetBundle;

            /// <summary>
            /// アセットバンドルバイナリ.
            /// BuildOption.COMPLETE_ASSETS時のAssetBundleManifestを取得する用.
            /// </summary>
            private byte[] m_Bytes;

            /// <summary>
            /// 参照カウント.
            /// </summary>
            private int m_RefCount;

            /// プライベートデフォルトコンストラクタ.
            private LoadedAssetBundle()
            {
            }

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            /// <param name="bundle">アセットバンドル.</param>
            internal LoadedAssetBundle(string name, AssetBundle bundle, byte[] bytes, int refCount)
            {
                // refCount comes from LoadingData.refCount, so every load request that arrived
                // while the WWW was still in flight is already counted when the entry is created.
                m_BundleName = name;
                m_AssetBundle = bundle;
                m_Bytes = bytes;
                m_RefCount = refCount;
            }

            /// <summary>
            /// アセットバンドル名.
            /// </summary>
            public string Name
            {
                get { return m_BundleName; }
            }

            /// <summary>
            /// アセットバンドル.
            /// </summary>
            public AssetBundle Bundle
            {
                // Null when the finished request held no asset bundle; in that case Bytes carries
                // the raw downloaded data instead.
                get { return m_AssetBundle; }
            }

            /// <summary>
            /// バイナリ.
            /// </summary>
            public byte[] Bytes
            {
                // Set only when Bundle is null, because LoadingAssetBundleUpdate keeps the bytes
                // only for requests that produced no AssetBundle.
                get { return m_Bytes; }
            }

            /// <summary>
            /// 参照カウント.
            /// </summary>
            public int RefCount
            {
                get { return m_RefCount; }
            }

            /// <summary>
            /// 有効なアセットバンドルか判定.
            /// </summary>
            public bool IsValid
            {
                // Becomes false after the count reaches zero in Release, because both references
                // are cleared there, so a caller still holding this object can detect that it was
                // unloaded.
                get { return (null != m_AssetBundle) || (null != m_Bytes); }
            }

            /// <summary>
            /// アセットバンドルを参照取得する時のカウントアップ.
            /// </summary>
            public void Retain()
            {
                // LoadAssetBundleInternal calls this for each repeat request of an already loaded
                // bundle; every call must be balanced by one UnloadAssetBundle, or the bundle
                // stays loaded.
                ++m_RefCount;
            }

            /// <summary>
            /// アセットバンドルの参照が不要になった時のカウントダウン.
            /// </summary>
            public void Release()
            {
                // Calls after the count has reached zero keep decrementing, but m_BundleName is
                // already null then, so the unload runs only once.
                --m_RefCount;

                // The unload call must run before m_BundleName is cleared, because
                // UnloadAssetBundleInternal removes the dictionary entry by loaded.Name. Entries
                // that hold only bytes, with no AssetBundle, are removed from loadedAssetBundles
                // as well.
                if (0 >= m_RefCount)
                {
                    if (null != m_BundleName)
                    {
                        UnloadAssetBundleInternal(this);
                    }

                    // Dropping all three references lets the bundle data be collected and makes
                    // IsValid report false from now on.
                    m_BundleName  = null;
                    m_AssetBundle = null;
                    m_Bytes       = null;
                }
            }
        }

        /// <summary>
        /// リソースパスから対象アセット情報への紐付けデータ.
        /// </summary>
        private class ResourceCorrespondData
        {
            /// <summary>
            /// The registered asset that owns the resource path; its BundleName selects which
            /// bundle LoadFromAssetBundle loads.
            /// </summary>
            public AssetData assetData;
            /// <summary>
            /// Name passed to AssetBundle.LoadAssetAsync inside that bundle, taken from
            /// AssetData.Contents.AssetName at registration.
            /// </summary>
            public string assetName;
        }

        /// <summary>
        /// ロード進行管理データ.
        /// </summary>
        private class LoadingData
        {
            /// <summary>
            /// In-flight request; LoadingAssetBundleUpdate disposes it once its result has been
            /// moved out.
            /// </summary>
            public WWW www;
            /// <summary>
            /// Counts load requests received before the WWW finished; it starts at 1 and becomes
            /// the initial RefCount of the LoadedAssetBundle.
            /// </summary>
            public int refCount;
        }
        #endregion // Internal classes



        #region フィールド
        /// <summary>
        /// AssetBundleManifestのバンドル名.
        /// </summary>
        private const string MANIFEST_BUNDLENAME = "AssetBundleManifest";

        #region キャッシュ関連
        /// <summary>
        /// Asset格納ディレクトリ名(StoragePath以下).
        /// </summary>
        private static string cacheDirectoryName = "Asset";

        /// <summary>
        /// Asset格納フルパス.
        /// </summary>
        private static string assetCacheDirectory = null;
        #endregion // キャッシュ関連

        /// <summary>
        /// リソースパスからの
        /// </summary>
        public static OnResourcePathConvertDelegate OnResourcePathConvert = ResourcePathToAssetData;

        /// <summary>
        /// キャッシュチェック時にGCを実行する読み込みサイズ閾値(byte).
        /// </summary>
        public static int ExecuteGCBorderByte = 50331648;

        #region Load & Cache & Unload 関連
        /// <summary>
        /// AssetBundleManifest.
        /// </summary>
        private static AssetBundleManifest assetBundleManifest = null;

        /// <summary>
        /// ロード済みアセットバンドル情報.
        /// </summary>
        private static Dictionary<string, LoadedAssetBundle> loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        /// <summary>
        /// 各アセットバンドルが持つ依存関係データ.
        /// </summary>
        private static Dictionary<string, string[]> assetBundleDependencies = new Dictionary<string, string[]>();

        /// <summary>
        /// アセットバンドル名によるアセットデータ.
        /// </summary>
        private static Dictionary<string, AssetData> assetBundleData = new Dictionary<string, AssetData>();

        /// <summary>
        /// リソースパスによる対象アセット情報のデータ紐付け.
        /// </summary>
        private static Dictionary<string, ResourceCorrespondData> correspondAssetData = new Dictionary<string, ResourceCorrespondData>();

        /// <summary>
        /// ロード中のアセット.
        /// </summary>
        private static Dictionary<string, LoadingData> loadingAssetBundleWWW = new Dictionary<string, LoadingData>();

        /// <summary>
        /// ダウンロード失敗アセットバンドル.
        /// </summary>
        private static Dictionary<string, string> downloadErrorAssetBundle = new Dictionary<string, string>();

        /// <summary>
        /// アセットバンドルロード更新処理コルーチン参照.
        /// </summary>
        private static Coroutine loadingUpdateCoroutine = null;
        #endregion // Load & Cache & Unload 関連
        #endregion // フィールド



        #region プロパティ
        /// <summary>
        /// Asset格納ディレクトリ名(StoragePath以下).
        /// </summary>
        public static string CacheDirectoryName
        {
            get { return cacheDirectoryName; }
            // Clearing the cached full path makes the next AssetCacheDirectory read rebuild it
            // with the new name.
            set { cacheDirectoryName = value; assetCacheDirectory = null; }
        }

        /// <summary>
        /// Asset格納フルパス.
        /// </summary>
        public static string AssetCacheDirectory
        {
            get
            {
                // The full path is built once and reused; only the CacheDirectoryName setter
                // clears it, so changes to the network settings made later are not picked up until
                // that setter runs.
                if (string.IsNullOrEmpty(assetCacheDirectory))
                {
                    string pathname = CacheDirectoryName;

                    // ネットワークモードの場合は環境別に格納する.
                    if (DWScriptableObject<SaveDataSetting>.Instance.isNetworkEnvironment)
                    {
                        if (NetworkSetting.UseOfflineMode)
                        {
                            // Offline mode nests the cache under an "offline" folder, so with the
                            // default name the relative part becomes offline/Asset.
                            pathname = Path.Combine("offline", pathname).Replace("\\", "/");
                        }
                        else
                        {
                            NetworkSetting.NetworkInfo info = NetworkSetting.UseNetworkInfo;
                            // Online, each network environment gets its own folder named by
                            // info.name, so caches for different servers never mix; backslashes
                            // from Path.Combine are turned into forward slashes.
                            pathname = Path.Combine(info.name, pathname).Replace("\\", "/");
                        }
                    }

                    // The trailing slash added below lets callers append asset.FileName directly,
                    // giving StoragePath/offline/Asset/FileName for an offline lookup.
                    assetCacheDirectory = Path.Combine(FileAccessor.StoragePath, pathname).Replace("\\", "/");
                    if (!assetCacheDirectory.EndsWith("/"))
                    {
                        assetCacheDirectory += '/';
                    }
                }

                return assetCacheDirectory;
            }
        }

        /// <summary>
        /// AssetBundleManifestロード済み判定.
        /// </summary>
        public static bool IsAssetBundleManifestLoaded
        {
            // Becomes true after LoadManifestProc stores a manifest; that assignment is the only
            // place the field changes, and a failed cast there sets it to null again.
            get { return (null != assetBundleManifest); }
        }
        #endregion // プロパティ



        #region パブリックメソッド
        /// <summary>
        /// アプリケーション内アセット情報の登録.
        /// </summary>
        public static void RegistAssetData(AssetData[] assets)
        {
            // Each element goes through the single-asset overload in array order, so on duplicate
            // resource paths or bundle names the earlier element is the one kept.
            foreach (AssetData asset in assets)
            {
                RegistAssetData(asset);
            }
        }

        /// <summary>
        /// アプリケーション内アセット情報の登録.
        /// </summary>
        public static void RegistAssetData(AssetData asset)
        {
            // An asset without ContentsList still gets its bundle name registered below, so it can
            // be loaded as a dependency but not looked up by resource path.
            if (null != asset.ContentsList)
            {
                foreach (AssetData.Contents contents in asset.ContentsList)
                {
                    // A resource path already registered is silently ignored; the first
                    // registration wins.
                    if (!correspondAssetData.ContainsKey(contents.ResourcePath))
                    {
                        correspondAssetData.Add(
                            contents.ResourcePath,
                            new ResourceCorrespondData {
                                assetData = asset,
                                assetName = contents.AssetName
                            });
                    }
                }
            }

            // assetBundleData is what LoadDependencies consults to start dependency loads, so a
            // bundle never registered here is never loaded as a dependency.
            if (!assetBundleData.ContainsKey(asset.BundleName))
            {
                assetBundleData.Add(asset.BundleName, asset);
            }
        }

        /// <summary>
        /// リソースpathからアセットバンドル名に変換するデフォルト実装.
        /// </summary>
        /// <returns>変換取得成功でtrue.</returns>
        /// <param name="path">リソースパス.</param>
        /// <param name="assetData">アセットデータ.</param>
        /// <param name="assetName">ResourceLoad用Path.</param>
        public static bool ResourcePathToAssetData(string path, out AssetData assetData, out string assetName)
        {
            // Default converter assigned to OnResourcePathConvert; it only finds paths added by
            // RegistAssetData, and a false result with null outputs makes Load fall back to
            // Resources.Load.
            if (correspondAssetData.ContainsKey(path))
            {
                ResourceCorrespondData data = correspondAssetData[path];
                assetData = data.assetData;
                assetName = data.assetName;
                return true;
            }

            assetData = null;
            assetName = null;
            return false;
        }

        /// <summary>
        /// AssetBundleManifestデータのロード開始.
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        public static Coroutine LoadManifest(AssetData asset)
        {
            // Both checks log and return null without starting anything, so no manifest is stored
            // and IsAssetBundleManifestLoaded stays as it was.
            if (null == asset)
            {
                DWDebug.Log("args \"asset\" is null.");
                return null;
            }

            if (AssetData.Type.AssetBundleManifest != asset.AssetType)
            {
                DWDebug.Log("asset type must be AssetData.Type.AssetBundleManifest. type=" + asset.AssetType);
                return null;
            }

            return StartCoroutine(LoadManifestProc(asset));
        }

        /// <summary>
        /// AssetBundleManifestロード処理.
        /// </summary>
        private static IEnumerator LoadManifestProc(AssetData asset)
        {
            LoadedAssetBundle loaded = null;
            // Going through the cache-or-download path means a manifest missing from storage is
            // downloaded and saved before the second load attempt.
            yield return StartCoroutine(
                LoadAssetFromCacheOrDownloadProc(
                    asset,
                    (LoadedAssetBundle _load) => { loaded = _load; }
                ));

            // Null when both load attempts failed; the previous manifest value is then left
            // unchanged.
            if (null != loaded)
            {
                // The manifest object inside the bundle is read by the fixed name in
                // MANIFEST_BUNDLENAME.
                AssetBundleRequest request = loaded.Bundle.LoadAssetAsync<AssetBundleManifest>(MANIFEST_BUNDLENAME);
                yield return request;

                // The as-cast yields null if the loaded object is not an AssetBundleManifest,
                // which clears any manifest loaded before.
                assetBundleManifest = request.asset as AssetBundleManifest;

                // Releases the one reference taken by the load; at count zero the bundle is
                // unloaded with Unload(false), which leaves the extracted manifest object usable.
                UnloadAssetBundle(asset.BundleName);
            }
        }

        /// <summary>
        /// 指定のアセットバンドル名がロード済みならロード済みアセットバンドル参照を取得する.
        /// </summary>
        /// <returns>ロード済みならロード済みアセットバンドル.</returns>
        /// <param name="assetBundleName">アセットバンドル名.</param>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            // A bundle that is still loading, or whose load failed, is not in loadedAssetBundles,
            // so the result is null for both.
            if (!loadedAssetBundles.ContainsKey(assetBundleName))
            {
                return null;
            }

            LoadedAssetBundle loaded = loadedAssetBundles[assetBundleName];

            if (assetBundleDependencies.ContainsKey(assetBundleName))
            {
                // 依存関係のあるバンドルのロードチェック.
                foreach (string dependencie in assetBundleDependencies[assetBundleName])
                {
                    // A bundle counts as loaded only after all of its cached dependencies are
                    // loaded too, or once one of them has failed to load. Dependencies are known
                    // only after LoadDependencies ran while a manifest was loaded.
                    if (downloadErrorAssetBundle.ContainsKey(dependencie))
                    {
                        // ダウンロード失敗してるなら強制ロード終了.
                        break;
                    }
                    else if (!loadedAssetBundles.ContainsKey(dependencie))
                    {
                        // A dependency still in flight hides the main bundle, so
                        // WaitLoadAssetBundle keeps polling until that dependency finishes or
                        // fails.
                        loaded = null;
                        break;
                    }
                }
            }

            return loaded;
        }

        /// <summary>
        /// アセットバンドルをロード.
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        /// <param name="asset">アセット情報.</param>
        /// <param name="complete">完了時に呼ばれるコールバック.</param>
        public static Coroutine LoadAssetBundle(AssetData asset, OnLoadAssetDelegate complete)
        {
            // LoadAssetBundleInternal returns false only when a non-default-type asset has no file
            // in the cache directory; complete then receives null at once and no coroutine starts.
            if (LoadAssetBundleInternal(asset))
            {
                // Each dependency load either retains an already loaded bundle or adds a pending
                // reference, which UnloadAssetBundle later releases once per dependency.
                LoadDependencies(asset);

                // The returned coroutine ends only after complete has been called, so callers can
                // yield on it to wait for the result.
                return StartCoroutine(WaitLoadAssetBundle(asset, complete));
            }
            else
            {
                if (null != complete)
                {
                    complete.Invoke(null);
                }

                return null;
            }
        }

        /// <summary>
        /// アセットバンドルをロード.
        /// ロード失敗時にStorageキャッシュからのロードを試行する.
        ///
        ///   AssetBundle保存妨害対策のため、AssetBundleをロードできない場合は
        ///   必ずダウンロード処理を通って
        ///   Storageへの保存を行うロードとする.
        ///
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        /// <param name="asset">アセット情報.</param>
        /// <param name="complete">完了時に呼ばれるコールバック.</param>
        /// <param name="callbacks">進捗通知コールバックイベント.</param>
        public static Coroutine LoadAssetFromCacheOrDownload(AssetData asset, OnLoadAssetDelegate complete, DownloadAssetEvent callbacks = null)
        {
            // Callers that yield on the returned coroutine resume after complete has been invoked
            // exactly once, with the bundle or with null.
            return StartCoroutine(LoadAssetFromCacheOrDownloadProc(asset, complete, callbacks));
        }

        /// <summary>
        /// アセットバンドルをロード処理.
        /// ロード失敗時にStorageキャッシュからのロードを試行する.
        /// </summary>
        private static IEnumerator LoadAssetFromCacheOrDownloadProc(AssetData asset, OnLoadAssetDelegate complete, DownloadAssetEvent callbacks = null)
        {
            // success is written from inside the callbacks; complete is called at most once per
            // attempt, and with null only when both attempts failed.
            bool success = false;
            yield return LoadAssetBundle(asset,
                                          (LoadedAssetBundle loaded) =>
                                          {
                                              if (null != loaded)
                                              {
                                                  if (null != complete)
                                                  {
                                                      complete.Invoke(loaded);
                                                  }
                                                  success = true;
                                              }
                                          }
                    );

            // ロード成功してるなら終了.
            if (success)
            {
                // A bundle that loaded from storage or the Unity cache never triggers a download.
                yield break;
            }

            // Storageキャッシュからのロードが失敗しているのでダウンロード経由でのロードを試行する.
            yield return DownloadAndCacheAssetList(new AssetData[] { asset }, callbacks);
            // The failure recorded by the first attempt is removed by LoadAssetBundleInternal, so
            // this second attempt issues a fresh request against the newly written file.
            yield return LoadAssetBundle(asset,
                                         (LoadedAssetBundle loaded) =>
                                         {
                                             if (null != loaded)
                                             {
                                                 if (null != complete)
                                                 {
                                                     complete.Invoke(loaded);
                                                 }
                                                 success = true;
                                             }
                                         }
                    );

            // Reached only when neither attempt delivered a bundle, which also covers the case
            // where the download routine was cancelled.
            if (!success && null != complete)
            {
                complete.Invoke(null);
            }
        }

        /// <summary>
        /// 依存アセットのロード開始.
        ///   ロードしないとアセットを取得できないアセットの依存チェックを行い
        ///   ロードしていないならロード開始する.
        /// </summary>
        /// <param name="asset">ロード対象のアセット情報.</param>
        private static void LoadDependencies(AssetData asset)
        {
            // Dependencies are computed from the manifest once per bundle name and kept; without a
            // manifest nothing is recorded, so a call after the manifest is loaded still computes
            // them.
            string[] dependencies = null;
            if (assetBundleDependencies.ContainsKey(asset.BundleName))
            {
                dependencies = assetBundleDependencies[asset.BundleName];
            }
            else if (null != assetBundleManifest)
            {
                dependencies = assetBundleManifest.GetAllDependencies(asset.BundleName);
                // AssetBundleManifest.GetAllDependencies returns direct and indirect dependencies,
                // so the whole chain is retained by one call.
                assetBundleDependencies.Add(asset.BundleName, dependencies);
            }

            if (null != dependencies)
            {
                foreach (string dependencie in dependencies)
                {
                    // Dependency names never registered through RegistAssetData are skipped here
                    // and no load starts for them.
                    if (assetBundleData.ContainsKey(dependencie))
                    {
                        // バンドルデータがあるのでロード開始.
                        LoadAssetBundleInternal(assetBundleData[dependencie]);
                    }
                }
            }
        }

        /// <summary>
        /// ダウンロードしたか、ストレージ格納済みのアセットバンドルファイルからロードする.
        /// </summary>
        private static bool LoadAssetBundleInternal(AssetData asset)
        {
            // Three cases: an already loaded bundle gets another reference, a bundle in flight
            // gets another pending reference, and anything else starts a new WWW request.
            if (loadedAssetBundles.ContainsKey(asset.BundleName))
            {
                loadedAssetBundles[asset.BundleName].Retain();
                return true;
            }

            if (loadingAssetBundleWWW.ContainsKey(asset.BundleName))
            {
                // The pending count becomes the RefCount when the request finishes, so both
                // requests will later need an UnloadAssetBundle each.
                ++loadingAssetBundleWWW[asset.BundleName].refCount;
                return true;
            }

            // 失敗キャッシュチェック.
            if (downloadErrorAssetBundle.ContainsKey(asset.BundleName))
            {
                DWDebug.Log("retry asset bundle loading request. bundleName={0} beforeError={1}",
                            asset.BundleName,
                            downloadErrorAssetBundle[asset.BundleName]);
                // Forgetting the earlier failure lets this request start again instead of
                // reporting the old error to waiters.
                downloadErrorAssetBundle.Remove(asset.BundleName);
            }

            WWW www = null;
            if (AssetData.Type.DefaultAssetBundle == asset.AssetType)
            {
                // In offline mode no server URL is prefixed, so DownloadFileInfo.Path is used as
                // given.
                string baseURL = !NetworkSetting.UseOfflineMode ? NetworkSetting.UseNetworkInfo.resUrl : string.Empty;
                // Without DownloadFileInfo the bundle name itself is passed as the location to
                // load from.
                string path = (null == asset.DownloadFileInfo) ? asset.BundleName : (baseURL + asset.DownloadFileInfo.Path);
                // Unity's cache is keyed by location and the manifest hash; without a manifest the
                // hash is a default Hash128.
                www = WWW.LoadFromCacheOrDownload(path, GetAssetBundleHash(asset.BundleName));
            }
            else
            {
                // Other asset types are read from the file written by DownloadAndCacheProc;
                // AssetCacheDirectory always ends with '/', so the file name is appended directly.
                string path = AssetCacheDirectory + asset.FileName;
                if (!File.Exists(path))
                {
                    DWDebug.LogWarning("no exists load request file. path=" + path + " bundleName=" + asset.BundleName);
                    return false;
                }

                www = new WWW("file://" + path);
            }

            // The key cannot already exist here, because the ContainsKey check above returned for
            // that case.
            loadingAssetBundleWWW.Add(
                asset.BundleName,
                new LoadingData { 
                    www      = www,
                    refCount = 1
                });

            // Only one update coroutine runs at a time; it clears this field when the loading
            // dictionary becomes empty, so the next request starts a new one.
            if (null == loadingUpdateCoroutine)
            {
                loadingUpdateCoroutine = StartCoroutine(LoadingAssetBundleUpdate());
            }

            return true;
        }

        /// <summary>
        /// ロード待ち.
        /// </summary>
        private static IEnumerator WaitLoadAssetBundle(AssetData asset, OnLoadAssetDelegate complete)
        {
            while (true)
            {
                // This polls once a frame. It succeeds when the bundle is loaded and every cached
                // dependency is loaded or one has failed. It ends with null only when this
                // bundle's own load is recorded as failed.
                LoadedAssetBundle loaded = GetLoadedAssetBundle(asset.BundleName);

                // The callback is invoked before the loop exits, so a caller yielding on this
                // coroutine sees its result already delivered.
                if (null != loaded)
                {
                    if (null != complete)
                    {
                        complete.Invoke(loaded);
                    }
                    break;
                }
                else if (downloadErrorAssetBundle.ContainsKey(asset.BundleName))
                {
                    if (null != complete)
                    {
                        complete.Invoke(null);
                    }
                    break;
                }

                // Waits one frame between polls; LoadingAssetBundleUpdate moves results in during
                // its own frame step.
                yield return null;
            }
        }

        /// <summary>
        /// アセットバンドルのロード更新処理.
        /// </summary>
        private static IEnumerator LoadingAssetBundleUpdate()
        {
            // Collects finished names so they are removed after the loop, since removing entries
            // from a Dictionary while enumerating it throws InvalidOperationException; the list is
            // reused across frames.
            List<string> remove = new List<string>();

            while (true)
            {
                foreach (KeyValuePair<string, LoadingData> pair in loadingAssetBundleWWW)
                {
                    WWW www = pair.Value.www;

                    // The error is checked before isDone, so a request that ended with an error is
                    // recorded as failed rather than as loaded.
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        // ロード失敗.
                        downloadErrorAssetBundle.Add(pair.Key, www.error);
                        // Recording the error is what lets WaitLoadAssetBundle end with null and
                        // lets GetLoadedAssetBundle stop waiting on a failed dependency.
                        remove.Add(pair.Key);
                    }
                    else if (www.isDone)
                    {
                        // ロード成功.
                        AssetBundle bundle = www.assetBundle;
                        // Raw bytes are kept only when the request produced no AssetBundle, so a
                        // LoadedAssetBundle holds either a bundle or bytes.
                        byte[] bytes = (null == bundle) ? www.bytes : null;
                        loadedAssetBundles.Add(
                            pair.Key,
                            new LoadedAssetBundle(pair.Key, bundle, bytes, pair.Value.refCount));

                        remove.Add(pair.Key);
                    }
                }

                // リクエスト完了したものを２段階コピーしなくていいようにロードリクエストリストから削除する.
                if (0 < remove.Count)
                {
                    foreach (string name in remove)
                    {
                        // The WWW is taken before removing its entry so it can be disposed after
                        // its result has been moved out.
                        WWW www = loadingAssetBundleWWW[name].www;
                        loadingAssetBundleWWW.Remove(name);
                        www.Dispose();
                    }
                    remove.Clear();
                }

                // With nothing left in flight the coroutine exits instead of polling empty frames.
                if (0 >= loadingAssetBundleWWW.Count)
                {
                    break;
                }

                yield return null;
            }

            // Clearing the reference lets LoadAssetBundleInternal start a new update coroutine for
            // later requests.
            loadingUpdateCoroutine = null;
        }

        /// <summary>
        /// アセットバンドルのアンロード.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            // Names that are not loaded, including bundles still in flight, are ignored without
            // any effect.
            if (loadedAssetBundles.ContainsKey(assetBundleName))
            {
                LoadedAssetBundle loaded = loadedAssetBundles[assetBundleName];

                // 本体.
                loaded.Release();

                // Releases one reference on each loaded dependency, mirroring LoadDependencies; if
                // A depends on B and A is loaded twice, both counts reach 2, and two unloads of A
                // bring both to 0 and remove them.
                if (assetBundleDependencies.ContainsKey(assetBundleName))
                {
                    // 依存関係.
                    foreach (string dependencie in assetBundleDependencies[assetBundleName])
                    {
                        // A dependency that failed to load was never added.
                        if (!loadedAssetBundles.ContainsKey(dependencie))
                        {
                            continue;
                        }
                        LoadedAssetBundle depLoaded = loadedAssetBundles[dependencie];
                        depLoaded.Release();
                    }
                }
            }
        }

        /// <summary>
        /// ロード済みアセットバンドルを全てアンロード.
        /// </summary>
        public static void UnloadAssetBundleAll()
        {
            // Unloads every loaded bundle regardless of its reference count; Unload(false) keeps
            // objects already taken from the bundles.
            foreach (LoadedAssetBundle loaded in loadedAssetBundles.Values)
            {
                if (null != loaded.Bundle)
                {
                    loaded.Bundle.Unload(false);
                }
            }
            // Only loaded entries are cleared; requests in flight, recorded failures and cached
            // dependency lists stay as they were.
            loadedAssetBundles.Clear();
        }

        /// <summary>
        ///  AssetBundleのUnload処理.
        /// </summary>
        /// <param name="loaded">Load済みAssetBundle.</param>
        private static void UnloadAssetBundleInternal(LoadedAssetBundle loaded)
        {
            // Entries that hold only bytes have no bundle to unload and are just removed from the
            // dictionary.
            if (null != loaded.Bundle)
            {
                loaded.Bundle.Unload(false);
            }

            // Called from Release while Name is still set, so the entry for this bundle name is
            // removed.
            loadedAssetBundles.Remove(loaded.Name);
        }

        /// <summary>
        /// アセットのダウンロードとStorageキャッシュ.
        /// </summary>
        /// <returns>コールベック.</returns>
        /// <param name="assetList">ダウンロード・キャッシュをするアセットのリスト.</param>
        /// <param name="callback">進捗通知用コールバック.</param>
        /// <param name="enableNotifyAsync">コールバック通知が非同期でも動作するならtrue.</param>
        public static Coroutine DownloadAndCacheAssetList(AssetData[] assetList, DownloadAssetEvent callback, bool enableNotifyAsync = false)
        {
            // The base URL is read here, before the routine runs, and passed in as a parameter.
            string baseURL = !NetworkSetting.UseOfflineMode ? NetworkSetting.UseNetworkInfo.resUrl : string.Empty;
            string cacheDir = null;

            // Reading AssetCacheDirectory builds and stores the path in assetCacheDirectory, which
            // DownloadAndCacheProc reads directly as a field.
            if (string.IsNullOrEmpty(assetCacheDirectory))
            {
                cacheDir = AssetCacheDirectory;
            }

            Task taskObj;
            // StartCoroutineAsync runs the routine through Thread Ninja, and the Task lets the
            // coroutine returned below wait for it, so callers can yield until the routine
            // finishes.
            StartCoroutineAsync(
                DownloadAndCacheProc(baseURL, assetList, callback, enableNotifyAsync),
                out taskObj);

            return StartCoroutine(taskObj.Wait());
        }

        /// <summary>
        /// ダウンロード・キャッシュ作業の再開.
        /// </summary>
        public static void ResumeDownloadAndCacheAssetList()
        {
            // Ends the wait in DispatchErrorAndWaitResume and keeps the error handler's answer;
            // calls made before an error is dispatched have no effect, because that wait resets
            // both flags first.
            waitResumeProcess = false;
        }

        /// <summary>
        /// ダウンロード・キャッシュ作業のキャンセル.
        /// </summary>
        public static void CancelDownloadAndCacheAssetList()
        {
            // Makes the pending DispatchErrorAndWaitResume report false, which ends the download
            // routine or leaves the disk-shortage wait loop in charge.
            resumeCancelReq = true;
        }

        #region ダウンロード関連
        /// <summary>
        /// ダウンロードキャッシュ作業 一時停止フラグ.
        /// </summary>
        private static bool waitResumeProcess = false;

        /// <summary>
        /// ダウンロードキャッシュ作業 キャンセル要求フラグ.
        /// </summary>
        private static bool resumeCancelReq = false;

        /// <summary>
        /// サーバーからのダウンロードとローカルへの保存処理.
        /// </summary>
        private static IEnumerator DownloadAndCacheProc(string baseURL, AssetData[] assetList, DownloadAssetEvent callback, bool enableNotifyAsync)
        {
            // Unity APIを扱うのでメインスレッドで開始.
            yield return Ninja.JumpToUnity;

            // checkList gathers the requested assets plus their dependencies, keyed by FileName;
            // downloadProcess keeps the ones that actually need downloading.
            Dictionary<string, AssetData> checkList = new Dictionary<string, AssetData>();
            Dictionary<string, AssetData> downloadProcess = new Dictionary<string, AssetData>();
            // needFreeSize is the byte total of all assets still to download; freeSize holds the
            // last measured free space for the disk-shortage event.
            long needFreeSize = 0;
            long freeSize = 0;

            // ディスク容量が足りない場合は通知処理と応答待ちを挟む処理を作っておく.
            bool diskShortageResolved = false;
            // The lambdas capture these locals, so DispatchErrorAndWaitResume can dispatch with
            // current values and write the user's answer back into them.
            Func<bool> dispatchEventFunc = () => { return DispatchEvent_DiskShortage(callback, freeSize, needFreeSize); };
            Action<bool> notifyDiskFullFunc = (result) => { diskShortageResolved = result; };

            // ダウンロードが失敗した場合は通知処理と応答待ちを挟む処理を作っておく.
            AssetData failedAsset = null;
            bool retryDownload = false;
            // failedAsset is set just before each dispatch, so the error event names the asset
            // whose download failed.
            Func<bool> dispatchEventDownloadFailedFunc = () => { return DispatchEvent_DownloadError(callback, failedAsset); };
            Action<bool> downloadFailedFunc = (result) => { retryDownload = result; };

            // ダウンロード対象アセットの重要度チェック.
            int total = 0;
            // Outside a network environment nothing is checked, so only the start notification
            // with total 0 and the complete notification are sent.
            if (DWScriptableObject<SaveDataSetting>.Instance.isNetworkEnvironment)
            {
                // 他のアセットの依存関係になっているアセットは重要度が高い.
                foreach (AssetData targetAsset in assetList)
                {
                    // 存在チェック.
                    if (!checkList.ContainsKey(targetAsset.FileName))
                    {
                        // An asset listed twice under the same FileName is checked once; the first
                        // entry is kept.
                        checkList.Add(targetAsset.FileName, targetAsset);
                    }

                    // 依存関係登録チェック.
                    // 重要度は依存関係にあるアセットのIDの最大値で補正.
                    if (null != targetAsset.DependIds)
                    {
                        foreach (int dependenceId in targetAsset.DependIds)
                        {
                            // IDで取得
                            AssetData assetIdentify = DWAssetDataManager.FindMain(dependenceId);
                            if (null != assetIdentify)
                            {
                                if (checkList.ContainsKey(assetIdentify.FileName))
                                {
                                    // This writes Priority on the shared AssetData object itself,
                                    // so the raised value lasts beyond this call; a dependency
                                    // seen for the first time is added below with its own
                                    // Priority.
                                    checkList[assetIdentify.FileName].Priority = Math.Max(checkList[assetIdentify.FileName].Priority, targetAsset.Priority);
                                }
                                else
                                {
                                    checkList.Add(assetIdentify.FileName, assetIdentify);
                                }
                            }
                            else
                            {
                                DWDebug.LogWarning("not found asset id.assetName={0},id={1}", targetAsset.AssetName, dependenceId);
                            }
                        }
                    }
                }

                // 端末格納済みか、ダウンロードが必要か判定.
                foreach (AssetData checkAsset in checkList.Values)
                {
                    bool isNeedDownload = false;
                    // Uses the simple size check; only assets not reported as cached go through
                    // the checks below.
                    if (!CheckCachedAsset(checkAsset))
                    {
                        if (AssetData.Type.DefaultAssetBundle == checkAsset.AssetType)
                        {
                            // AssetBundleFormatの場合のダウンロードチェック.
                            string path = AssetCacheDirectory + checkAsset.FileName;
                            // A bundle-type file with the wrong length is deleted and downloaded
                            // again; a file whose length matches Size is not downloaded, even when
                            // the Unity cache check failed.
                            if (File.Exists(path))
                            {
                                // バージョンがずれてないかチェック.
                                FileInfo info = new FileInfo(path);
                                if (info.Length != checkAsset.Size)
                                {
                                    // バージョンが合っていないので削除しておく.
                                    File.Delete(path);
                                    isNeedDownload = true;
                                }
                            }
                            else
                            {
                                isNeedDownload = true;
                            }
                        }
                        else
                        {
                            // その他のファイルフォーマットのダウンロードチェック.
                            // ZIP解凍して格納すると圧縮前ファイルはチェックが面倒になるので別手段.
                            isNeedDownload = true;
                        }
                    }

                    // ダウンロードが必要.
                    if (isNeedDownload)
                    {
                        if (downloadProcess.ContainsKey(checkAsset.FileName))
                        {
                            // 依存関係のあるアセットだから優先度について補正する.
                            downloadProcess[checkAsset.FileName].Priority = Math.Max(downloadProcess[checkAsset.FileName].Priority, checkAsset.Priority);
                        }
                        else
                        {
                            // ダウンロードが必要なアセット.
                            downloadProcess.Add(checkAsset.FileName, checkAsset);

                            // total grows by AssetData.LengthDownloadFile for each asset and is
                            // the count reported in the start and per-file notifications.
                            total += AssetData.LengthDownloadFile;
                            // needFreeSize sums Size over all assets to download, and the loop
                            // below lowers it as each asset finishes.
                            needFreeSize += checkAsset.Size;
                        }
                    }
                }
            }

            // 通知.
            DispatchEvent_DownloadStart(callback, total);

            if (0 < downloadProcess.Count)
            {
                // 優先度で優先記述のしやすい順を決定.
                List<AssetData> assetForPriorityOrder = new List<AssetData>(downloadProcess.Count);
                // The dictionary values are copied into a list so they can be sorted.
                var download = downloadProcess.Values.GetEnumerator();
                while (download.MoveNext())
                {
                    assetForPriorityOrder.Add(download.Current);
                }

                assetForPriorityOrder.Sort((a, b) =>
                {
                    // Sorts by ascending Priority, so the smallest value downloads first;
                    // priorities 3, 1, 2 are processed in the order 1, 2, 3.
                    return a.Priority - b.Priority;
                });

                // 優先度順に処理.
                int currentCount = 0;
                // needFreeSize drops by an asset's Size only after all of its download files are
                // written, so the space check before each file still includes the current asset.
                foreach (var parOrderAsset in assetForPriorityOrder)
                {
                    foreach (AssetData.DownloadFile dlFile in parOrderAsset.DownloadFileList)
                    {
                        // ディスク空き容量チェック.
                        SystemUtility.DiskFreeSpace diskFreeSpace = SystemUtility.GetDiskFreeSpace();
                        // Before every file, free space must cover needFreeSize for the rest of
                        // the batch. That total shrinks as each asset is written. If the callback
                        // has an OnError handler, wait stays true even when the handler declined
                        // or the user cancelled, so the loop below only ends once free space
                        // reaches needFreeSize.
                        if (diskFreeSpace.free < needFreeSize)
                        {
                            // 空き容量不足通知.
                            bool wait = true;
                            // freeSize is captured so dispatchEventFunc can report the shortage
                            // amount to OnError.
                            freeSize = diskFreeSpace.free;

                            // 画面表示や解決用の処理.
                            yield return DispatchErrorAndWaitResume(dispatchEventFunc, notifyDiskFullFunc);
                            // Reached when OnError returned false, the user cancelled, or no
                            // handler exists; only a missing handler stops the wait below.
                            if (!diskShortageResolved)
                            {
                                // 解消できないので戻す.
                                if (null != callback)
                                {
                                    if (null == callback.OnError)
                                    {
                                        wait = false;
                                    }
                                }
                                else
                                {
                                    wait = false;
                                }
                            }

                            // 警告ポップアップ表示など考慮し暫定対処.
                            while (wait && (needFreeSize > diskFreeSpace.free))
                            {
                                yield return null;
                                // Free space is measured again every frame until it reaches
                                // needFreeSize.
                                diskFreeSpace = SystemUtility.GetDiskFreeSpace();
                            }
                        }
                        // Final check before each download; if space is still short, the routine
                        // ends without the complete notification.
                        diskFreeSpace = SystemUtility.GetDiskFreeSpace();
                        if (diskFreeSpace.free < needFreeSize)
                        {
                            // キャンセル.
                            DWDebug.Log("disk free space shortage. disc free={0}[kb] needFreeSize={1}[kb]",
                                        diskFreeSpace.free,
                                        needFreeSize);
                            yield break;
                        }

                        // interval starts at 0, so the first pass yields and then sets interval
                        // from GetAvoidSlowdownIntervalTime; that value is positive, so later
                        // passes take the real-time branch.
                        float interval = 0.0f;
                        float check = 0.0f;

                        // ダウンロード.
                        string url = baseURL + dlFile.Path;
                        byte[] bin = null;
                        bool retryHash = false;
                        // The outer loop repeats the whole download only after a hash mismatch
                        // that the user chose to retry; network errors are retried inside.
                        do
                        {
                            retryHash = false;
                            WWW wwwDL = new WWW(url);
                            float progress = 0f;
                            while (!wwwDL.isDone)
                            {
                                // Progress is reported only when it increases, so repeated equal
                                // readings send no events.
                                if (progress < wwwDL.progress)
                                {
                                    progress = wwwDL.progress;
                                    DispatchEvent_DownloadProgress(callback, parOrderAsset, progress);
                                }

                                if (string.IsNullOrEmpty(wwwDL.error))
                                {
                                    if (0.0f >= interval)
                                    {
                                        // 一定間隔おきに応答待ち.
                                        yield return null;

                                        // 間隔は毎回アップデート(draw call重複による秒単位でのfpsレート変動考慮).
                                        interval = GetAvoidSlowdownIntervalTime();
                                        check = Time.realtimeSinceStartup + interval;
                                    }
                                    else if (Time.realtimeSinceStartup >= check)
                                    {
                                        // 高速アクセス連続でキャッシュ保存がせずにイライラするのを回避する.
                                        yield return null;

                                        // Between these yields the loop checks isDone again
                                        // without waiting for a frame until the interval has
                                        // passed in real time.
                                        check = Time.realtimeSinceStartup + interval;
                                    }
                                }
                                else
                                {
                                    // 警告ポップアップ表示.
                                    // ダウンロード失敗 リトライ リトライして成功したら正常と見る.
                                    failedAsset = parOrderAsset;

                                    // Shows the download error and waits for resume or cancel; a
                                    // handler returning false counts as cancel.
                                    yield return DispatchErrorAndWaitResume(dispatchEventDownloadFailedFunc, downloadFailedFunc);
                                    if (retryDownload)
                                    {
                                        // The retried request reuses the same URL; progress is not
                                        // reset, so it reports again only after passing the value
                                        // reached before.
                                        wwwDL = new WWW(url);
                                    }
                                    else
                                    {
                                        // キャンセル.
                                        DWDebug.Log("download failed. url={0}", url);
                                        // Ending here skips the complete notification, and files
                                        // written for earlier assets stay in storage.
                                        yield break;
                                    }
                                }
                            }

                            // The request is disposed once its bytes are copied out, before the
                            // hash check.
                            bin = wwwDL.bytes;
                            wwwDL.Dispose();

                            // チェックサム確認.
                            yield return CielaSpike.Ninja.JumpBack;
                            // The MD5 is computed on a worker thread, then the routine returns to
                            // the main thread for the comparison and any dialog.
                            string hash = SystemUtility.ComputeHashMD5(bin);
                            yield return CielaSpike.Ninja.JumpToUnity;

                            // The hash is compared against DownloadFile.Hash, the value recorded
                            // for the downloaded file rather than for the asset.
                            if (hash != dlFile.Hash)
                            {
                                // ダウンロード失敗 リトライ リトライして成功したら正常と見る.
                                failedAsset = parOrderAsset;

                                yield return DispatchErrorAndWaitResume(dispatchEventDownloadFailedFunc, downloadFailedFunc);
                                if (retryDownload)
                                {
                                    // Repeats the whole download of this file in a new WWW
                                    // request.
                                    retryHash = true;
                                }
                                else
                                {
                                    // キャンセル.
                                    DWDebug.Log("file hash invalid. path={0} hash={1}", dlFile.Path, hash);
                                    yield break;
                                }
                            }
                        } while (retryHash);

                        // 解凍が必要な場合はメモリ上で扱う.
                        byte[] assetBin = bin;
                        // Compressed downloads are opened in memory on a worker thread; only the
                        // entry named like the asset replaces the bytes written to storage.
                        if (parOrderAsset.HasCompressFile)
                        {
                            // 解凍.
                            yield return CielaSpike.Ninja.JumpBack;
                            // The archive is read straight from the downloaded bytes; nothing is
                            // written to a temporary zip file.
                            using (MemoryStream ms = new MemoryStream(bin))
                            using (ZipFile zip = ZipFile.Read(ms))
                            {
                                // 本アセットバンドルデータを解凍.
                                DispatchEvent_ZipExtractStart(callback, parOrderAsset, zip.Count);

                                int uncompressCount = 0;
                                foreach (ZipEntry entry in zip)
                                {
                                    ++uncompressCount;
                                    if (!entry.IsDirectory)
                                    {
                                        // An entry whose name equals the asset FileName becomes
                                        // assetBin; if no entry matches, the zip bytes themselves
                                        // are saved under that name.
                                        if (parOrderAsset.FileName == entry.FileName)
                                        {
                                            using (MemoryStream zipDataMem = new MemoryStream())
                                            {
                                                // 本アセットバンドルデータはStorageへの保存が不要なのでメモリ上に解凍.
                                                entry.Extract(zipDataMem);
                                                assetBin = zipDataMem.ToArray();
                                            }
                                        }
                                        else
                                        {
                                            // 本アセットバンドルデータ以外はローカルキャッシュストレージに解凍.
                                            // 本アセットバンドルより先に処理するので
                                            // 本アセットバンドルがストレージにキャッシュされるまでの間に中断されても
                                            // その発見でストレージから削除して再ダウンロードされる
                                            if (IsPathInsideDirectory(assetCacheDirectory, entry.FileName))
                                            {
                                                // Existing files are overwritten, so a new archive
                                                // replaces extracted files left by an earlier
                                                // version.
                                                entry.Extract(assetCacheDirectory, ExtractExistingFileAction.OverwriteSilently);
                                            }
                                            else
                                            {
                                                DWDebug.LogWarning("skip zip entry outside cache directory. entry={0}", entry.FileName);
                                            }
                                        }
                                    }
                                    // Sent for every entry, directories included, so the count
                                    // reaches zip.Count.
                                    DispatchEvent_ZipExtractOne(callback, parOrderAsset, uncompressCount, zip.Count);
                                }
                            }
                            yield return Ninja.JumpToUnity;

                            // Sent on the main thread after the routine has switched back from the
                            // worker thread.
                            DispatchEvent_ZipExtractFinish(callback, parOrderAsset);
                        }

                        // ローカルキャッシュ作成
                        // メインスレッド必須かはWWWのときと条件が違うので判定していない.
                        string path = assetCacheDirectory + parOrderAsset.FileName;
                        string dir = Path.GetDirectoryName(path);
                        // FileName may contain subfolders, so the parent directory is created
                        // first.
                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        FileAccessor.SaveBytes(path, assetBin);
                        // Yields a frame after each write before the progress notification.
                        yield return null;

                        // 進捗通知.
                        DispatchEvent_DownloadOne(callback, parOrderAsset, ++currentCount, total);
                    }

                    // Lowering the remaining total lets later assets pass the free-space check
                    // with less room.
                    needFreeSize -= parOrderAsset.Size;
                }
            }

            // 完了通知.
            DispatchEvent_DownloadComplete(callback);
        }

        /// <summary>
        /// 指定の相対パスが基準ディレクトリ内に収まるか判定.
        /// </summary>
        private static bool IsPathInsideDirectory(string baseDir, string relativePath)
        {
            // GetFullPath resolves ".." segments, and the trailing separator keeps a sibling such
            // as Asset2 from matching the Asset prefix.
            string basePath = Path.GetFullPath(baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            // With base /data/Asset/ and entry ../x the full path is /data/x, which lacks the
            // prefix, so the result is false; Path.Combine returns a rooted entry unchanged, so it
            // fails too.
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            // Ordinal comparison is case-sensitive, so only an exact prefix match counts as
            // inside.
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }

        /// <summary>
        /// ダウンロードキャッシュ作業の再開待ちと再開でき得る場合の再開要求/キャンセル要求判定.
        /// </summary>
        private static IEnumerator DispatchErrorAndWaitResume(Func<bool> dispatchEventFunc, Action<bool> finish)
        {
            // Both flags are reset before dispatching, so resume or cancel calls made before this
            // error have no effect.
            waitResumeProcess = true;
            resumeCancelReq = false;

            // A false result (no handler, or the handler declined) skips the wait and is passed to
            // finish unchanged.
            bool result = dispatchEventFunc();
            if (result)
            {
                // データなら「再開するかキャンセルするか待ち」.
                while (waitResumeProcess && (!resumeCancelReq))
                {
                    yield return null;
                }

                // Cancel wins over resume; a plain resume leaves the handler's true result.
                if (resumeCancelReq)
                {
                    result = false;
                }
            }

            // finish writes the outcome into the caller's captured local.
            finish(result);
        }
        #endregion // ダウンロード関連

        #region 端末ストレージ格納済み判定関連
        /// <summary>
        /// アセットキャッシュのストレージ格納済み判定.
        /// ストレージ格納済みなら更新していないとみなし応答からは外す.
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        /// <param name="assetList">チェック対象のアセット情報リスト.</param>
        /// <param name="progress">チェック作業進捗通知コールバック.</param>
        /// <param name="finishCallback">チェック作業完了コールバック.</param>
        /// <param name="simpleCheck">簡易チェックならtrue.</param>
        /// <param name="enableNotifyAsync">コールバック通知が非同期でも動作するならtrue.</param>
        public static Coroutine CheckCachedAssetList(AssetData[] assetList, Action<float> progress, Action<AssetData[]> finishCallback, bool simpleCheck = true, bool enableNotifyAsync = false, float progressStep = 0.01f)
        {
            // AssetCacheDirectory is read here and passed to the routine as a parameter.
            Task taskObj;
            StartCoroutineAsync(
                CheckCachedAssetProc(AssetCacheDirectory, assetList, progress, finishCallback, simpleCheck, enableNotifyAsync, progressStep),
                out taskObj);

            return StartCoroutine(taskObj.Wait());
        }

        /// <summary>
        /// 指定アセットがキャッシュに保存されている状態ならTRUE.
        /// </summary>
        public static bool CheckCachedAsset(AssetData asset, bool simpleCheck = true)
        {
            if (null == asset)
            {
                // A null asset counts as not cached, so callers schedule nothing and fail nothing
                // for it.
                return false;
            }

            if (AssetData.Type.DefaultAssetBundle == asset.AssetType)
            {
                // Bundle-type assets are checked only in Unity's cache, by bundle name and
                // manifest hash; their files in the cache directory are not looked at.
                if (Caching.IsVersionCached(asset.BundleName, GetAssetBundleHash(asset.BundleName)))
                {
                    return true;
                }
            }
            else
            {
                // ZIP形式アセットの場合.
                string path = AssetCacheDirectory + asset.FileName;

                // all bin.
                if (simpleCheck)
                {
                    // The simple check trusts file length alone: a 1024-byte file for an asset
                    // whose Size is 1024 counts as cached even if its content differs.
                    if (File.Exists(path))
                    {
                        // ファイル容量の簡易チェックでOKなら更新していない前提になる.
                        FileInfo info = new FileInfo(path);
                        if (info.Length == asset.Size)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // The full check reads the whole file and compares its MD5 with asset.Hash; a
                    // null buffer counts as not cached.
                    byte[] buff = FileAccessor.LoadBytes(path);
                    if (null != buff)
                    {
                        // ハッシュが一致してるなら更新していない前提になる.
                        string hash = SystemUtility.ComputeHashMD5(buff);
                        if (hash == asset.Hash)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// アセットキャッシュのストレージ格納済み判定処理.
        /// ストレージ格納済みなら更新していないとみなし応答からは外す.
        /// </summary>
        private static IEnumerator CheckCachedAssetProc(string cacheDir, AssetData[] assetList, Action<float> progress, Action<AssetData[]> finishCallback, bool simpleCheck, bool enableNotifyAsync, float progressStep)
        {
            // list collects assets that are not cached; bundle-type assets are put aside and
            // checked after the routine switches to the main thread.
            List<AssetData> list = new List<AssetData>(assetList.Length);
            List<AssetData> _checkOnMainThread = new List<AssetData>();

            // Progress callbacks are invoked on the main thread unless the caller says they work
            // asynchronously.
            bool needChangeThread = (null != progress) && !enableNotifyAsync;

            // The total includes both kinds of assets, but bundle-type assets advance
            // currentCheckNum only in the second pass.
            int totalCheckNum = assetList.Length;
            int currentCheckNum = 0;
            float progressRate = 0.0f;

            // GCユーザー制御.
            int loadSize = 0;

            foreach (AssetData asset in assetList)
            {
                // AssetBundleFormatは事後チェック.
                if (AssetData.Type.DefaultAssetBundle == asset.AssetType)
                {
                    _checkOnMainThread.Add(asset);
                }
                else
                {
                    bool cached = false;
                    string path = cacheDir + asset.FileName;

                    if (simpleCheck)
                    {
                        if (File.Exists(path))
                        {
                            // ファイル容量の簡易チェックでOKなら更新していない前提になる.
                            FileInfo info = new FileInfo(path);
                            if (info.Length == asset.Size)
                            {
                                cached = true;
                            }
                        }
                    }
                    else
                    {
                        byte[] buff = FileAccessor.LoadBytes(path);

                        if (null != buff)
                        {
                            // ハッシュが一致してるなら更新していない前提になる.
                            string hash = SystemUtility.ComputeHashMD5(buff);
                            if (hash == asset.Hash)
                            {
                                cached = true;
                            }

                            // 自動GCがなかなか動かないので代わりに動かす対策.
                            loadSize += buff.Length;
                            // Forces a collection once more than ExecuteGCBorderByte bytes have
                            // been read since the last one; at 50331648 (48 MiB), three 20 MiB
                            // files trigger it after the third, and the count starts again at
                            // zero.
                            if (loadSize > ExecuteGCBorderByte)
                            {
                                System.GC.Collect();
                                loadSize = 0;
                            }
                        }
                    }

                    if (!cached)
                    {
                        list.Add(asset);
                    }

                    ++currentCheckNum;
                }

                // 進捗通知.
                if (null != progress)
                {
                    float tmpProgress = ((float)currentCheckNum / totalCheckNum);

                    // A report is sent only when progress rose by more than progressStep; with
                    // step 0.01 and 50 assets every asset reports, with 1000 roughly every
                    // eleventh.
                    if (progressStep < (tmpProgress - progressRate))
                    {
                        progressRate = tmpProgress;

                        if (needChangeThread)
                        {
                            // Switches to the main thread just for the callback, then back to the
                            // worker thread.
                            yield return CielaSpike.Ninja.JumpToUnity;
                        }

                        progress(progressRate);

                        if (needChangeThread)
                        {
                            yield return CielaSpike.Ninja.JumpBack;
                        }
                    }
                }
            }

            // Caching calls and finishCallback run on the main thread from here on.
            yield return CielaSpike.Ninja.JumpToUnity;

            // メインスレッドでのアセットバンドルCacheデータ存在チェック.
            if (0 < _checkOnMainThread.Count)
            {
                // The bundle checks yield once each frame interval has passed, spreading them over
                // several frames.
                float interval = GetAvoidSlowdownIntervalTime();
                float check = (Time.realtimeSinceStartup + interval);

                foreach (AssetData asset in _checkOnMainThread)
                {
                    if (!Caching.IsVersionCached(asset.BundleName, GetAssetBundleHash(asset.BundleName)))
                    {
                        list.Add(asset);
                    }

                    ++currentCheckNum;

                    // 進捗通知.
                    if (null != progress)
                    {
                        float tmpProgress = ((float)currentCheckNum / totalCheckNum);

                        if (progressStep < (tmpProgress - progressRate))
                        {
                            progressRate = tmpProgress;
                            progress(progressRate);
                        }
                    }

                    // インターバルに合わせて応答を戻し負担を軽減させる.
                    if (Time.realtimeSinceStartup >= check)
                    {
                        yield return null;
                        check = (Time.realtimeSinceStartup + interval);
                    }
                }
            }

            // finishCallback runs on the main thread, with uncached non-bundle assets first and
            // uncached bundle-type assets after them.
            if (null != finishCallback)
            {
                finishCallback(list.ToArray());
            }
        }

        /// <summary>
        /// 指定アセット以外を削除を削除.
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        /// <param name="useAssetList">利用するアセット情報のリスト.</param>
        /// <param name="progress">チェック作業進捗通知コールバック.</param>
        /// <param name="enableNotifyAsync">コールバック通知が非同期でも動作するならtrue.</param>
        public static Coroutine ClearUnusedCache(AssetData[] useAssetList, Action<float> progress = null, bool enableNotifyAsync = false, float progressStep = 0.01f)
        {
            if (null == useAssetList)
            {
                // A null list is treated as empty, which deletes every file at the top level of
                // the cache directory.
                useAssetList = new AssetData[0];
            }

            Task taskObj;
            StartCoroutineAsync(
                ClearUnusedCacheProc(AssetCacheDirectory, useAssetList, progress, enableNotifyAsync, progressStep),
                out taskObj);

            return StartCoroutine(taskObj.Wait());
        }

        /// <summary>
        /// 指定アセット以外を削除を削除処理.
        /// </summary>
        private static IEnumerator ClearUnusedCacheProc(string cacheDir, AssetData[] useAssetList, Action<float> progress, bool enableNotifyAsync, float progressStep)
        {
            if (Directory.Exists(cacheDir))
            {
                // Kept names are compared by file name only, with the default case-sensitive
                // string comparison.
                HashSet<string> check = new HashSet<string>();

                foreach (AssetData asset in useAssetList)
                {
                    check.Add(asset.FileName);
                }

                // GetFiles lists only the top level, so files in subdirectories are never deleted.
                string[] files = Directory.GetFiles(cacheDir);

                bool needChangeThread = (null != progress) && !enableNotifyAsync;

                int totalCheckNum = files.Length;
                int currentCheckNum = 0;
                float progressRate = 0.0f;
                foreach (string path in files)
                {
                    string filename = Path.GetFileName(path);
                    if (!check.Contains(filename))
                    {
                        File.Delete(path);
                    }

                    ++currentCheckNum;

                    // 進捗通知.
                    if (null != progress)
                    {
                        // With no files the loop body never runs and no progress is reported.
                        float tmpProgress = ((float)currentCheckNum / totalCheckNum);

                        if (progressStep < (tmpProgress - progressRate))
                        {
                            progressRate = tmpProgress;

                            if (needChangeThread)
                            {
                                yield return CielaSpike.Ninja.JumpToUnity;
                            }

                            progress(progressRate);

                            if (needChangeThread)
                            {
                                yield return CielaSpike.Ninja.JumpBack;
                            }
                        }
                    }
                }
            }
            else if (null != progress)
            {
                // A missing cache directory has nothing to delete, so progress jumps straight to
                // complete.
                progress(1.0f);
            }
        }
        #endregion // 端末ストレージ格納済み判定関連

        #region 進捗/エラー通知関連
        /// <summary>
        /// ダウンロード開始.
        /// </summary>
        private static void DispatchEvent_DownloadStart(DownloadAssetEvent callback, int total)
        {
            // Each notifier does nothing when the callback or its handler is null, so callers can
            // pass null freely.
            if ((null != callback) && (null != callback.OnNotify))
            {
                DownloadAssetEvent.ArgsDownload args;
                // The start event always reports 0 downloaded out of total.
                args.downloadCount = 0;
                args.totalCount = total;

                callback.OnNotify(
                    DownloadAssetEvent.NotifyType.DownloadStart,
                    null,
                    args);
            }
        }

        /// <summary>
        /// ダウンロード中進捗通知.
        /// </summary>
        private static void DispatchEvent_DownloadProgress(DownloadAssetEvent callback, AssetData asset, float progress)
        {
            if ((null != callback) && (null != callback.OnProgress))
            {
                // Clamp01 keeps reported progress within 0 to 1.
                callback.OnProgress(
                    DownloadAssetEvent.ProgressType.Download,
                    asset,
                    Mathf.Clamp01(progress));
            }
        }

        /// <summary>
        /// 1ダウンロード通知.
        /// </summary>
        private static void DispatchEvent_DownloadOne(DownloadAssetEvent callback, AssetData asset, int num, int total)
        {
            if ((null != callback) && (null != callback.OnNotify))
            {
                DownloadAssetEvent.ArgsDownload args;
                // num is the running count of files written in this call, compared against the
                // total from the start event.
                args.downloadCount = num;
                args.totalCount = total;

                callback.OnNotify(
                    DownloadAssetEvent.NotifyType.DownloadOne,
                    asset,
                    args);
            }
        }

        /// <summary>
        /// 解凍開始.
        /// </summary>
        private static void DispatchEvent_ZipExtractStart(DownloadAssetEvent callback, AssetData asset, int total)
        {
            if ((null != callback) && (null != callback.OnNotify))
            {
                DownloadAssetEvent.ArgsZipExtract args;
                // total is the number of entries in the archive, directories included.
                args.uncompressCount = 0;
                args.totalCount = total;

                callback.OnNotify(
                    DownloadAssetEvent.NotifyType.ExtractStart,
                    asset,
                    args);
            }
        }

        /// <summary>
        /// 1ファイル解凍通知.
        /// </summary>
        private static void DispatchEvent_ZipExtractOne(DownloadAssetEvent callback, AssetData asset, int num, int total)
        {
            if ((null != callback) && (null != callback.OnNotify))
            {
                DownloadAssetEvent.ArgsZipExtract args;
                args.uncompressCount = num;
                args.totalCount = total;

                callback.OnNotify(
                    DownloadAssetEvent.NotifyType.ExtractOne,
                    asset,
                    args);
            }
        }

        /// <summary>
        /// 解凍完了通知.
        /// </summary>
        private static void DispatchEvent_ZipExtractFinish(DownloadAssetEvent callback, AssetData asset)
        {
            if ((null != callback) && (null != callback.OnNotify))
            {
                // Extract finish and complete carry no arguments.
                callback.OnNotify(
                    DownloadAssetEvent.NotifyType.ExtractFinish,
                    asset,
                    null);
            }
        }

        /// <summary>
        /// ダウンロードキャッシュ成功通知.
        /// </summary>
        private static void DispatchEvent_DownloadComplete(DownloadAssetEvent callback)
        {
            if ((null != callback) && (null != callback.OnNotify))
            {
                callback.OnNotify(
                    DownloadAssetEvent.NotifyType.Complete,
                    null,
                    null);
            }
        }

        /// <summary>
        /// ダウンロードキャッシュ用ディスク空き容量不足エラー発生.
        /// </summary>
        private static bool DispatchEvent_DiskShortage(DownloadAssetEvent callback, long freeSize, long needTotalSize)
        {
            // Returns the handler's answer; false when there is no handler, which
            // DownloadAndCacheProc treats as unresolved.
            if ((null != callback) && (null != callback.OnError))
            {
                DownloadAssetEvent.ArgsDiskSizeShortage args;
                args.freeSize = freeSize;
                args.needTotalSize = needTotalSize;

                return callback.OnError(
                    DownloadAssetEvent.ErrorType.DiskSizeShortage,
                    null,
                    args);
            }

            return false;
        }

        /// <summary>
        /// ダウンロードエラー.
        /// </summary>
        private static bool DispatchEvent_DownloadError(DownloadAssetEvent callback, AssetData asset)
        {
            // A true answer from the handler makes DispatchErrorAndWaitResume wait for resume or
            // cancel before retrying.
            if ((null != callback) && (null != callback.OnError))
            {
                return callback.OnError(
                    DownloadAssetEvent.ErrorType.DownloadError,
                    asset,
                    null);
            }

            return false;
        }
        #endregion // 進捗/エラー通知関連

        /// <summary>
        /// UnityEngine.Cachingから指定アセットバンドルのバージョン番号を取得.
        /// </summary>
        /// <returns>指定アセットバンドルのCachingの指定バージョン.</returns>
        /// <param name="bundleName">指定アセットバンドル.</param>
        static Hash128 GetAssetBundleHash(string bundleName)
        {
            if (null != assetBundleManifest)
            {
                // The hash from the manifest is the version key that Unity's cache uses for the
                // bundle.
                return assetBundleManifest.GetAssetBundleHash(bundleName);
            }

            // Without a manifest a default Hash128 is returned for every bundle.
            return new Hash128();
        }

        /// <summary>
        /// 高負荷回避の為の一時停止区切り間隔を取得.
        /// </summary>
        /// <returns>コルーチン一時停止間隔.</returns>
        private static float GetAvoidSlowdownIntervalTime()
        {
            // vsyncを無視して妥協値とされる60fpsで間隔をみる.
            // 目標FPSを保持して1秒で実行できる回数分を間隔に変換.
            int fps = 60;
            // With vSync off, the target frame rate decides; otherwise 60 is divided by
            // vSyncCount, so 2 gives 30.
            if (0 == QualitySettings.vSyncCount)
            {
                // VSync無しは目標FPS.
                fps = Application.targetFrameRate;
            }
            else
            {
                // 立ち入った実装せず妥協値で暫定.
                fps = 60 / QualitySettings.vSyncCount;
            }

            // targetFrameRate can be -1 or 0 (no target), which falls back to 60.
            if (0 >= fps)
            {
                // 意味不明な値はdefaultの妥協値で妥協.
                fps = 60;
            }

            // 間隔時間よりやや小さい値までwaitをかけることで高負荷を抑制する.
            return (1.0f / fps) - 0.001f;
        }

        #region ロード関連
        /// <summary>
        /// 指定パスからリソースをロード.
        /// 転送アセットが対象ならStorageから直接ローカルキャッシュしたAssetBundleからロードする.
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        /// <param name="path">ロードするリソースのパス.</param>
        /// <param name="callback">ロード完了通知コールバック.</param>
        /// <param name="unloadAssetBundle">完了後にアセットバンドルをアンロードするフラグ.</param>
        public static Coroutine Load(string path, LoadCompleteDelegate<UnityEngine.Object> callback, bool unloadAssetBundle = true)
        {
            // Non-generic form that loads as UnityEngine.Object through the generic overload.
            return Load<UnityEngine.Object>(path, callback, unloadAssetBundle);
        }

        /// <summary>
        /// 指定パスからリソースをロード.
        /// 転送アセットが対象ならStorageから直接ローカルキャッシュしたAssetBundleからロードする.
        /// </summary>
        /// <returns>コルーチン参照.</returns>
        /// <param name="path">ロードするリソースのパス.</param>
        /// <param name="callback">ロード完了通知コールバック.</param>
        /// <param name="unloadAssetBundle">完了後にアセットバンドルをアンロードするフラグ.</param>
        public static Coroutine Load<T>(string path, LoadCompleteDelegate<T> callback, bool unloadAssetBundle = true) where T : UnityEngine.Object
        {
            AssetData rpAssetData;
            string assetName;
            // The converter can be replaced; if it is null, fails, or gives no asset or an empty
            // name, the path is loaded synchronously from Resources instead.
            if ((null != OnResourcePathConvert) &&
                OnResourcePathConvert(path, out rpAssetData, out assetName) &&
                (null != rpAssetData) &&
                !string.IsNullOrEmpty(assetName))
            {
                return StartCoroutine(LoadFromAssetBundle<T>(path, rpAssetData, assetName, callback, unloadAssetBundle));
            }

            // Resource and any resource
            if (null != callback)
            {
                // The callback runs before this method returns, and the returned null is not a
                // coroutine to wait on; Resources.Load returns null when nothing exists at the
                // path.
                callback(path, Resources.Load<T>(path));
            }
            // Returns null on this path whether or not the resource was found.
            return null;
        }

        /// <summary>
        /// Load処理からAssetBundleを判定した場合の処理.
        /// </summary>
        private static IEnumerator LoadFromAssetBundle<T>(string path, AssetData assetData, string assetName, LoadCompleteDelegate<T> callback, bool unloadAssetBundle)
            where T : UnityEngine.Object
        {
            LoadedAssetBundle loaded = null;
            yield return LoadAssetBundle(
                assetData,
                (LoadedAssetBundle _load) =>
                {
                    loaded = _load;
                }
            );

            // A failed bundle load delivers null to the callback and leaves nothing to unload.
            if (null == loaded)
            {
                DWDebug.LogWarning("failed load AssetBundle. path={0} bundle={1}", path, assetData.BundleName);
                if (null != callback)
                {
                    callback(path, null);
                }
                yield break;
            }

            // The asset is read asynchronously by the name registered for the resource path.
            AssetBundleRequest request = loaded.Bundle.LoadAssetAsync<T>(assetName);
            yield return request;

            if (null != callback)
            {
                // The callback runs before the unload, and Unload(false) keeps the returned object
                // usable.
                callback(path, request.asset as T);
            }

            // Passing false keeps the bundle reference, and the caller must later call
            // UnloadAssetBundle with the bundle name to release it.
            if (unloadAssetBundle)
            {
                UnloadAssetBundle(assetData.BundleName);
            }
        }
        #endregion // ロード関連
        #endregion

        /// <summary>
        /// コルーチンのスタート.
        /// </summary>
        /// <returns>Coroutineのインスタンス.</returns>
        /// <param name="routine">スタートさせるコルーチン.</param>
        private static Coroutine StartCoroutine(IEnumerator routine)
        {
            // Every coroutine here runs on DWSystem.Instance, so they stop if that MonoBehaviour
            // is disabled or destroyed.
            return DWSystem.Instance.StartCoroutine(routine);
        }

        /// <summary>
        /// コルーチンのスタート.
        /// CielaSpike.ThreadNinjaMonoBehaviourExtensions.StartCoroutineAsync.
        /// </summary>
        /// <returns>Coroutineのインスタンス.</returns>
        /// <param name="routine">スタートさせるコルーチン.</param>
        /// <param name="task">CielaSpike.ThreadNinjaMonoBehaviourExtensions.StartCoroutineAsync.の第2引数.</param>
        private static Coroutine StartCoroutineAsync(IEnumerator routine, out Task task)
        {
            // Runs the routine through Thread Ninja on DWSystem.Instance and hands back its Task
            // for waiting.
            return CielaSpike.ThreadNinjaMonoBehaviourExtensions.StartCoroutineAsync(DWSystem.Instance, routine, out task);
        }
    }
}
