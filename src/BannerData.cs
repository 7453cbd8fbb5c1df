/// <summary>
/// Banner image and the scene (with its parameter) it opens.
/// </summary>
[System.Serializable]
public class BannerData
{
	public string resource;

	public string scene_name;

	public string param;
}
