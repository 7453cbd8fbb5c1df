/// <summary>
/// One level of an equipment level set, with what the equipment gives and costs as a material.
/// </summary>
[System.Serializable]
public class EquipLevelSetMaster : LevelSetMaster
{
	public int material_exp;

	public int material_cost_money;
}
