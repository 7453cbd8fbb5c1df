/// <summary>
/// Row of a limit break material group.
/// </summary>
[System.Serializable]
public class LimitBreakMaterialGroupMaster
{
	public int limitbreak_material_group_id;
}
