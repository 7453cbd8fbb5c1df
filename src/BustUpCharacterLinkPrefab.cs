/*
 * Links a character prefab chosen by resource name and keeps the last prefab it loaded. Load
 * clears the children when a different path is already linked, and warns and returns when the same
 * path is linked. Otherwise it creates the prefab from the cached object, or loads it
 * asynchronously and caches the result.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// バストアップキャラクター用LinkPrefab拡張クラス
/// </summary>
public class BustUpCharacterLinkPrefab : LinkPrefab{
	string cachePrefabPath;
	GameObject cachePrefabObj;

	public void Load( string resource ) {
		string prefabPath = AppUtil.GetCharacterPrefabPath( resource );
		if( IsLoaded ) {
			if( prefabPath != cachePrefabPath ) {
				ClearPrefab();
			} else {
				DWDebug.LogWarning( "既にリンク済みのプレハブを読み込もうとしました。" );
				return;
			}
		}
		// Requesting the same path again after ClearPrefab uses the cache, because ClearPrefab
		// keeps both cache fields.
		if( null != cachePrefabObj && prefabPath == cachePrefabPath ) {
			// キャッシュを使ってすぐ再生成させる
			if( prefabPath == cachePrefabPath ) {
				m_LinkType = LinkType.Reference;
				m_PrefabObj = cachePrefabObj;
				Create();
			}
		} else {
			m_LinkType = LinkType.Load;
			m_PrefabPath = prefabPath;
			DWResources.Load<GameObject>( prefabPath, delegate( string _p, GameObject prefab ) {
				// The cache is updated only once the asynchronous load has returned.
				cachePrefabPath = prefabPath;
				cachePrefabObj = prefab;
				CreateCore( prefab );

			} );
		}

	}

	public void ClearPrefab() {
		foreach( Transform trans in transform ) {
			Destroy( trans.gameObject );
		}
		m_Loading = false;
		m_CreatedPrefab = null;
	}
}
