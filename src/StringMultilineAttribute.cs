/// <summary>
/// Replaces the drawing of a non-generic string field or property with a multi-line form sized by
/// lineCount.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class StringMultilineAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public int lineCount;

    //============================================================

    public StringMultilineAttribute(int lineCount = 0)
    {
        this.lineCount = lineCount;
    }

    //============================================================

    public bool IsReplace(AttributeVariable variable)
    {
        // A negative lineCount makes IsReplace decline, so the member keeps its usual drawing. The
        // default of 0 still counts as replaceable.
        return !variable.isGeneric && lineCount >= 0;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
