/// <summary>
/// Shows a field or property only while a named callback, reached through Invoke with a "../"
/// prefix, returns true. Unlike the error-check callback, it passes no arguments and ignores the
/// drawing flag.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = true)]
public class ShowIfCallbackAttribute : System.Attribute, IAttributeVisible
{
    public string functionName = string.Empty;

    //============================================================

    public ShowIfCallbackAttribute(string functionName)
    {
        this.functionName = functionName;
    }

    //============================================================

    public bool IsVisible(AttributeVariable variable, bool drawing)
    {
        return variable.Invoke<bool>("../" + functionName);
    }
}
