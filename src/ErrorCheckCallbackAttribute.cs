/// <summary>
/// Flags an error for a field or property when a named callback, reached through Invoke with a
/// "../" prefix, returns true. The callback receives the variable and the drawing flag.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class ErrorCheckCallbackAttribute : System.Attribute, IAttributeErrorCheck
{
    public string functionName = string.Empty;

    //============================================================

    public ErrorCheckCallbackAttribute(string functionName)
    {
        this.functionName = functionName;
    }

    //============================================================

    public bool IsError(AttributeVariable variable, bool drawing)
    {
        return variable.Invoke<bool>("../" + functionName, variable, drawing);
    }
}
