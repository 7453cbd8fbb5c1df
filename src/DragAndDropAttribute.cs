/// <summary>
/// Asks the inspector to replace the drawing of any field or property it marks, because IsReplace
/// returns true for every variable.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DragAndDropAttribute : System.Attribute, IAttributeReplaceDrawing
{
    /// <summary>
    /// The two choices given to the constructor: Name and FilePath.
    /// </summary>
    public enum GetType
    {
        Name,
        FilePath,
    }

    //============================================================

    public DragAndDropAttribute(GetType type)
    {

    }

    //============================================================

    public DragAndDropAttribute(GetType type, string path, string extention)
    {

    }

    //============================================================

    public bool IsReplace(AttributeVariable variable)
    {
        return true;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
