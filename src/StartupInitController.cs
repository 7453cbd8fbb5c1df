/*
 * Runs the startup login request and, when the response names a title asset, registers that asset
 * and makes sure it is cached. WakeupSequence clears the stored asset and starts RequestLoginInit
 * on the given MonoBehaviour. The success callback records the response code, the pending flag and
 * the resource URL and parses the asset JSON, while the failure callback records the error code.
 */
using System.Collections;
using UnityEngine;
using VelveRix;

/// <summary>
/// StartupTitleで行う初期化処理の管理クラス
/// </summary>
public static class StartupInitController
{
    public static int LastHttpErrorCode { get; private set; }
    public static AssetData TitleCallAssetData { get; private set; }

    /// <summary>
    /// 起動時処理
    /// StartupSceneから行っていたlogin/initのリクエスト
    /// </summary>
    public static Coroutine WakeupSequence( MonoBehaviour behaviour, bool ignoreHttpError = false )
    {
        // Cleared first, so an asset from an earlier run is not registered when this request fails
        // or returns none.
        TitleCallAssetData = null;
        return behaviour.StartCoroutine( RequestLoginInit( behaviour, ignoreHttpError ) );
    }

    /// <summary>
    /// 起動時にログイン/初期情報取得を行う
    /// </summary>
    private static IEnumerator RequestLoginInit( MonoBehaviour behaviour, bool ignoreHttpError )
    {
        var req = new RequestData_LoginInit()
        {
        };

        yield return AppHttpRequest.Send<ResponseData_LoginInit>(
            APINames.LOGIN_INIT,
            req,

            // 成功時
            response =>
            {
                LastHttpErrorCode = response.response_code;
                RuntimeData.IsPendingVersion = response.is_pending;

                SetupResourceServerURL( response.resource_url );

                var assetBundle = response.title_call_asset;
                if( assetBundle != null && !string.IsNullOrEmpty( assetBundle.data ) )
                {
                    TitleCallAssetData = LitJson.JsonMapper.ToObject<AssetData>( assetBundle.data );
                }
            },

            // 失敗時
            ( errorCode, response ) =>
            {
                LastHttpErrorCode = errorCode;
                // The returned ignoreHttpError is handed back to AppHttpRequest; the code here
                // does not act on it.
                return ignoreHttpError;
            }
            );

        if( TitleCallAssetData != null )
        {
            // アセットデータの登録を行う
            DWResources.RegistAssetData( TitleCallAssetData );

            // キャッシュチェック
            var isCached = DWResources.CheckCachedAsset( TitleCallAssetData, true );

            // サーバーから取得
            if( isCached == false )
            {
                // The download runs only when CheckCachedAsset reports the asset as not cached,
                // and this coroutine waits for it to finish.
                yield return DWResources.DownloadAndCacheAssetList(
                    new AssetData[] { TitleCallAssetData }, null
                    );
            }
        }
    }

    /// <summary>
    /// リソース接続先の切り替え
    /// </summary>
    private static void SetupResourceServerURL( string url )
    {
        if( string.IsNullOrEmpty( url ) == false
            && NetworkSetting.UseNetworkInfo != null
                )
            {
                // An empty url or missing network info leaves the current resource URL in place;
                // the log line below runs either way.
                NetworkSetting.UseNetworkInfo.resUrl = url;
            }
        DWDebug.Log( "resource server url -> " + url );
    }
}
