/*
 * Plays three sounds on an SE player limited to two. The oldest sound is deactivated and dropped
 * from PlayList, and the limit still holds three frames later. A fourth play reuses the stopped
 * sound's object and stops the sound that is now the oldest.
 */
using UnityEngine;
using VelveRix;
using VelveRix.Sound;
using Xunit;

public class SoundTests
{
	[Fact]
	public void GroupSoundLimit_StopsTheOldestSound_AndHoldsAcrossFrames()
	{
		EngineLoop.Reset();
		SoundManager manager = new GameObject("SoundManager").AddComponent<SoundManager>();
		SoundPlayer player = manager.GetPlayer(SeCategoryType.SE);
		player.SoundLimit = 2;
		AudioClip clip = Resources.Load<AudioClip>("Sounds/SE/SE_SE_0001");

		Sound.SoundObject first = player.Play(clip, true, 1f, 1f);
		Sound.SoundObject second = player.Play(clip, true, 1f, 1f);
		Sound.SoundObject third = player.Play(clip, true, 1f, 1f);

		Assert.Equal(2, player.PlayList.Count);
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(new SoundObject[] { second, third }, player.PlayList.ToArray());
		EngineLoop.RunFrames(3);
		Assert.Equal(2, player.PlayList.Count);

		// The stopped sound's object is used again for the next one.
		Assert.Same(first, player.Play(clip, true, 1f, 1f));
		Assert.Equal(2, player.PlayList.Count);
		Assert.False(second.gameObject.activeSelf);
	}
}
