/// <summary>
/// Attribute favoured on a stage.
/// </summary>
[System.Serializable]
public class StageAttributeMaster
{
	public int stage_id;

	public int attribute;

	public string resource;
}
