/// <summary>
/// The battle's seeded random numbers, in three streams (battle, grid, field) that each count
/// their draws. A resumed battle seeds again with the saved seed and replays each saved count,
/// so every stream goes on with the numbers the interrupted battle would have drawn. Ranges
/// follow UnityEngine.Random: int ranges leave out max, float ranges take it in.
/// </summary>
public static class BattleRandom
{
	private class Stream
	{
		private uint m_State;
		public int Count;

		public Stream(uint seed)
		{
			// xorshift32 never leaves the state 0.
			m_State = (seed == 0) ? 0x6C078965u : seed;
		}

		public uint Next()
		{
			m_State ^= m_State << 13;
			m_State ^= m_State >> 17;
			m_State ^= m_State << 5;
			Count++;
			return m_State;
		}

		public int Range(int min, int max)
		{
			uint value = Next();
			if (max <= min)
			{
				return min;
			}
			return min + (int)(value / 4294967296.0 * ((long)max - min));
		}

		public float Range(float min, float max)
		{
			return min + (float)(Next() / 4294967295.0) * (max - min);
		}
	}

	private static Stream s_Battle = new Stream(0);
	private static Stream s_Grid = new Stream(1);
	private static Stream s_Field = new Stream(2);

	/// <summary>
	/// Starts all three streams again from the seed and clears their counts.
	/// </summary>
	public static void Seed(uint seed)
	{
		s_Battle = new Stream(seed);
		s_Grid = new Stream(seed ^ 0x9E3779B9u);
		s_Field = new Stream(seed ^ 0x85EBCA6Bu);
	}

	public static int BattleRange(int min, int max)
	{
		return s_Battle.Range(min, max);
	}

	public static float BattleRange(float min, float max)
	{
		return s_Battle.Range(min, max);
	}

	public static int GridRange(int min, int max)
	{
		return s_Grid.Range(min, max);
	}

	public static float GridRange(float min, float max)
	{
		return s_Grid.Range(min, max);
	}

	public static int FieldRange(int min, int max)
	{
		return s_Field.Range(min, max);
	}

	public static float FieldRange(float min, float max)
	{
		return s_Field.Range(min, max);
	}

	public static int GetBattleCount()
	{
		return s_Battle.Count;
	}

	public static int GetGridCount()
	{
		return s_Grid.Count;
	}

	public static int GetFieldCount()
	{
		return s_Field.Count;
	}
}
