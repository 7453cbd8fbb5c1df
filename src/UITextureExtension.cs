using UnityEngine;
using VelveRix;

/// <summary>
/// UITextureの拡張.
/// </summary>
public static class UITextureExtension
{
	/// <summary>
	/// Loads the texture at path and shows it once loaded. cacheGroup names the TextureCacheGroup of the texture;
	/// TextureManager keeps no per-group cache to put it in. Returns the load's coroutine, null when it finished at once.
	/// </summary>
	public static Coroutine ChangeTexture(this UITexture uiTexture, string path, int cacheGroup)
	{
		return DWResources.Load<Texture>( path, (p, texture) =>
		{
			if( null != uiTexture )
			{
				uiTexture.mainTexture = texture;
			}
		} );
	}
}
