/// <summary>
/// Replaces the drawing of a non-generic field or property with a string list. It carries extra
/// items and, optionally, a class type and member name that name another source.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DrawStringListAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public System.Type classType;

    public string memberName;

    public string[] extendItems;

    //============================================================

    public DrawStringListAttribute(params string[] extendItems)
    {
        // Null here records that only the extra items were given. A call with just strings binds
        // to this constructor, because the other one needs a Type first.
        this.classType = null;
        this.memberName = null;

        this.extendItems = extendItems;
    }

    //============================================================

    public DrawStringListAttribute(System.Type classType, string memberName, params string[] extendItems)
    {
        this.classType = classType;
        this.memberName = memberName;

        this.extendItems = extendItems;
    }

    //============================================================

    public bool IsReplace(AttributeVariable variable)
    {
        // Generic variables keep their usual drawing.
        return !variable.isGeneric;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
