/// <summary>
/// Enemy values shared by the battle data.
/// </summary>
public class EnemyMaster
{
	/// <summary>
	/// Values of BattleEnemyData.appear_scene.
	/// </summary>
	public static class AppearScene
	{
		public const int STORY = 1;
	}
}
