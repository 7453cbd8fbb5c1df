using Xunit;

public class BattleRandomTests
{
	[Fact]
	public void ResumedBattle_ReplaysTheSavedCounts_AndDrawsTheSameNumbersAfterwards()
	{
		SDBattleData save = new SDBattleData();
		save.m_RandomSeed = 20240601;
		BattleRandom.Seed(save.m_RandomSeed);
		for (int i = 0; i < 7; i++)
		{
			Assert.InRange(BattleRandom.BattleRange(0, 100), 0, 99);
			Assert.InRange(BattleRandom.FieldRange(0.5f, 2.0f), 0.5f, 2.0f);
		}
		BattleRandom.GridRange(0.0f, 5.0f);
		BattleRandom.GridRange(0, 3);
		// Saved as BattleScene saves a battle.
		save.m_RandomCount = BattleRandom.GetBattleCount();
		save.m_RandomGridCount = BattleRandom.GetGridCount();
		save.m_RandomFieldCount = BattleRandom.GetFieldCount();
		int[] expected = { BattleRandom.BattleRange(0, 1000), BattleRandom.FieldRange(0, 1000), BattleRandom.GridRange(0, 1000) };

		// Resumed as BattleScene (battle, field) and BattleGrid (grid) resume it.
		BattleRandom.Seed(save.m_RandomSeed);
		for (int i = 0; i < save.m_RandomCount; i++) BattleRandom.BattleRange(0, 1);
		for (int i = 0; i < save.m_RandomFieldCount; i++) BattleRandom.FieldRange(0, 1);
		for (int i = 0; i < save.m_RandomGridCount; i++) BattleRandom.GridRange(0, 1);

		Assert.Equal(7, save.m_RandomCount);
		Assert.Equal(2, save.m_RandomGridCount);
		Assert.Equal(expected, new[] { BattleRandom.BattleRange(0, 1000), BattleRandom.FieldRange(0, 1000), BattleRandom.GridRange(0, 1000) });
	}
}
