/// <summary>
/// Named constant, kept as text and converted on read.
/// </summary>
[System.Serializable]
public class ConstantMaster
{
	public string name;

	public string value;
}
