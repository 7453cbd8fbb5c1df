/// <summary>
/// Puts a separator on a field or property through the before-drawing hook. The bold flag defaults
/// to false, and AllowMultiple lets separators repeat on one member.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = true)]
public class DrawSeparatorAttribute : System.Attribute, IAttributeBeforeDrawing
{
    public bool bold = false;

    //============================================================

    public DrawSeparatorAttribute(bool bold = false)
    {
        this.bold = bold;
    }

    //============================================================

    public void DrawBefore(AttributeVariable variable)
    {

    }
}
