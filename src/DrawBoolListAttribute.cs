/// <summary>
/// Replaces the drawing of a non-generic field or property with a choice between two labels.
/// IsReplace declines generic variables.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DrawBoolListAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public string[] stringList;

    //============================================================

    public DrawBoolListAttribute(string trueString, string falseString)
    {
        // Index 0 holds the text for true and index 1 the text for false.
        this.stringList = new string[]{trueString, falseString};
    }

    //============================================================

    public bool IsReplace(AttributeVariable variable)
    {
        return !variable.isGeneric;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
