/// <summary>
/// Marks a class, field or property with a function name and argument list, and asks to replace
/// that member's usual drawing. IsReplace simplifies to "not elementOnly, or not generic", so only
/// elementOnly narrows it, to non-generic variables.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class CallFunctionAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public string functionName = string.Empty;
    public object[] arguments;
    public bool elementOnly;

    //============================================================

    public CallFunctionAttribute(string functionName, bool elementOnly = false)
    {
        this.functionName = functionName;
        // An empty array rather than null, so code reading arguments after this constructor needs
        // no null check.
        this.arguments = new object[0];
        this.elementOnly = elementOnly;
    }

    //============================================================

    public CallFunctionAttribute(string functionName, bool elementOnly, params object[] arguments)
    {
        this.functionName = functionName;
        this.arguments = arguments;
        this.elementOnly = elementOnly;
    }

    //============================================================

    public bool IsReplace(AttributeVariable variable)
    {
        return !elementOnly || (elementOnly && !variable.isGeneric);
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
