/// <summary>
/// Flags a string field or property whose length exceeds maxChars; a length equal to the limit
/// passes. The value must be a non-null string, or the cast or the Length call throws.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class MaxCharsAttribute : System.Attribute, IAttributeAfterDrawing, IAttributeErrorCheck
{
    public int maxChars;

    //============================================================

    public MaxCharsAttribute(int maxChars)
    {
        this.maxChars = maxChars;
    }

    //============================================================

    public bool IsError(AttributeVariable variable, bool drawing)
    {
        return ((string)variable.Value).Length > this.maxChars;
    }

    public void DrawAfter(AttributeVariable variable)
    {
    }
}
