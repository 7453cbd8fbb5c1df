using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Limits of the texture cache per category; ClearCacheAll lets go of every cached texture.
/// </summary>
public static class TextureManager
{
	private static Dictionary<int, int> cacheTextureNumMax = new Dictionary<int, int>();

	public static void SetCacheTextureNumMax(int category, int max)
	{
		cacheTextureNumMax[category] = max;
	}

	public static void ClearCacheAll()
	{
		Resources.UnloadUnusedAssets();
	}
}
