/// <summary>
/// Bullet kind with its resource and the trait it carries.
/// </summary>
[System.Serializable]
public class BattleBulletMaster
{
	public int bullet_id;

	public string name;

	public string resource;

	public int trait_id;
}
