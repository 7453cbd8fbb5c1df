/*
 * Saved battle state: version and enable flags, the random seed and counters, serialized initial
 * data bytes and a nested block of per-system data.
 */
using VelveRix;
using UnityEngine;

public class SDBattleData : SaveDataBase
{
	public const int VER = 101;

	public int m_Ver = 0;
	public bool m_Enable = false;
	public bool m_ContinueEnable = false;

	public uint m_RandomSeed = 0;
	public int m_RandomCount = 0;
	public int m_RandomGridCount = 0;
	public int m_RandomFieldCount = 0;

	/// <summary>
	/// Stored as raw bytes; this class does not interpret them.
	/// </summary>
	public byte[] battleInitData = null;

	public BattleComeback m_ComebackData = new BattleComeback();
	
	public class BattleComeback
	{
		public bool m_ComebackEnable = false;

		public int m_Round = 0;

		public float m_NextStopTimer = 0.0f;
		public float m_TimeLeft = 0.0f;

		public int m_MoneyValue = 0;
		public int m_ItemValue = 0;
		public int m_ShortPointValue = 0;
		public int m_PointValue = 0;

		public BattleResultData m_ResultData = null;
		public BattleGrid.EnergyComebackData m_EnergyData = null;
		public BattleField.FieldComebackData m_FieldData = null;
		public BattleTerritory.TerritoryComebackData[] m_TerritoryDatas = null;
		public BattlePlayerManager.PlayerComebackData m_PlayerData = null;
		public BattleEnemyManager.EnemyComebackData m_EnemyData = null;
	}

	public bool CheckEnable()
	{
		// バージョンチェック
		if (m_Ver != VER)
		{
			return false;
		}

		return m_Enable;
	}
}
