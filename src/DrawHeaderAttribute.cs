/// <summary>
/// Puts header text on a field or property through the before-drawing hook. AllowMultiple lets
/// several headers stack on one member.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = true)]
public class DrawHeaderAttribute : System.Attribute, IAttributeBeforeDrawing
{
    public string text = string.Empty;

    //============================================================

    public DrawHeaderAttribute(string text)
    {
        this.text = text;
    }

    //============================================================

    public void DrawBefore(AttributeVariable variable)
    {

    }
}
