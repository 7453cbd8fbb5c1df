/// <summary>
/// One material item of an evolve group.
/// </summary>
[System.Serializable]
public class EvolveMaterialGroupMaster
{
	public int evolve_material_group_id;

	public int item_id;

	public int item_num;
}
