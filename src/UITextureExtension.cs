using UnityEngine;
using VelveRix;

/// <summary>
/// UITextureの拡張.
/// </summary>
public static class UITextureExtension
{
	/// <summary>
	/// Shows the texture at path once TextureManager hands it over, cached in the TextureCacheGroup cacheGroup.
	/// Returns the load's coroutine, null when it finished at once.
	/// </summary>
	public static Coroutine ChangeTexture(this UITexture uiTexture, string path, int cacheGroup)
	{
		return TextureManager.Load( path, cacheGroup, (texture) =>
		{
			if( null != uiTexture )
			{
				uiTexture.mainTexture = texture;
			}
		} );
	}
}
