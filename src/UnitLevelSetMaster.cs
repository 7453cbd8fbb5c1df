/// <summary>
/// One level of a unit level set.
/// </summary>
[System.Serializable]
public class UnitLevelSetMaster : LevelSetMaster
{
}
