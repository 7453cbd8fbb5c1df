using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// Texture cache by TextureCacheGroup: each group keeps its most recently used textures up to the number
/// set for it (None keeps none; a group with no number set keeps all); ClearCacheAll lets go of every one.
/// </summary>
public static class TextureManager
{
	private static Dictionary<int, int> cacheTextureNumMax = new Dictionary<int, int>();
	private static Dictionary<int, List<KeyValuePair<string, Texture>>> cacheTextures = new Dictionary<int, List<KeyValuePair<string, Texture>>>();

	public static void SetCacheTextureNumMax(int category, int max)
	{
		cacheTextureNumMax[category] = max;
	}

	/// <summary>
	/// Hands the texture at path to callback, from the group's cache or loaded through DWResources. Returns the
	/// load's coroutine, null when it was cached.
	/// </summary>
	public static Coroutine Load(string path, int cacheGroup, System.Action<Texture> callback)
	{
		List<KeyValuePair<string, Texture>> list;
		if( !cacheTextures.TryGetValue( cacheGroup, out list ) )
		{
			list = cacheTextures[cacheGroup] = new List<KeyValuePair<string, Texture>>();
		}
		int index = list.FindIndex( (x) => x.Key == path && null != x.Value );
		if( 0 <= index )
		{
			KeyValuePair<string, Texture> hit = list[index];
			list.RemoveAt( index );
			list.Add( hit );
			callback( hit.Value );
			return null;
		}
		return DWResources.Load<Texture>( path, (p, texture) =>
		{
			int max;
			if( null != texture && TextureCacheGroup.None != cacheGroup )
			{
				list.Add( new KeyValuePair<string, Texture>( path, texture ) );
				if( cacheTextureNumMax.TryGetValue( cacheGroup, out max ) && max < list.Count )
				{
					list.RemoveRange( 0, list.Count - max );
				}
			}
			callback( texture );
		} );
	}

	public static void ClearCacheAll()
	{
		cacheTextures.Clear();
		Resources.UnloadUnusedAssets();
	}
}
