/*
 * Checks that the banner cache group keeps only its most recently shown textures, up to its set
 * number, and that clearing all caches drops them. Show loads a banner through a UITexture and
 * waits for the texture to arrive.
 */
using UnityEngine;
using Xunit;

public class TextureCacheTests
{
	static Texture Show(string path)
	{
		UITexture ui = new GameObject("Banner").AddComponent<UITexture>();
		ui.ChangeTexture("Textures/Banner/" + path, TextureCacheGroup.Banner);
		Assert.True(EngineLoop.RunUntil(() => null != ui.mainTexture, 300));
		return ui.mainTexture;
	}

	[Fact]
	public void AGroup_KeepsItsLatestTexturesUpToItsNumber_AndClearAllDropsThem()
	{
		TestGame.Start();
		TextureManager.ClearCacheAll();
		TextureManager.SetCacheTextureNumMax(TextureCacheGroup.Banner, 2);
		Texture a = Show("a"), b = Show("b");
		// Showing a again makes it newer than b, so with a limit of 2, adding c drops b and keeps
		// a and c.
		Show("a");
		Show("c");

		// The engine forgets its loaded assets; what the game's cache keeps comes back as it was.
		EngineLoop.Reset();
		Assert.Same(a, Show("a"));
		Assert.NotSame(b, Show("b"));

		TextureManager.ClearCacheAll();
		EngineLoop.Reset();
		Assert.NotSame(a, Show("a"));
	}
}
