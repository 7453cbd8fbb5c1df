/// <summary>
/// Count held and its limit.
/// </summary>
[System.Serializable]
public class QuantityData
{
	public int num;

	public int max;
}
