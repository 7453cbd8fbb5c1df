/// <summary>
/// From target_level_from on, add_level levels are added.
/// </summary>
[System.Serializable]
public class ResonanceEffectMaster
{
	public int target_level_from;

	public int add_level;
}
