/// <summary>
/// Supplies a fixed display name for a class, field or property. GetName ignores the variable it is
/// given, and IsElement returns false, unlike the element-naming variants.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DisplayNameAttribute : System.Attribute, IAttributeName
{
    public string name = string.Empty;

    //============================================================

    public DisplayNameAttribute(string name)
    {
        this.name = name;
    }

    //============================================================

    public bool IsElement
    {
        get
        {
            return false;
        }
    }

    public string GetName(AttributeVariable variable)
    {
        return name;
    }
}
