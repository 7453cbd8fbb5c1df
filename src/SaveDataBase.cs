/// <summary>
/// Base of the save data classes that SaveDataAccessor keeps; their public fields are saved.
/// </summary>
public abstract class SaveDataBase
{
}
