/// <summary>
/// Gives a class, field or property a fixed tooltip text. GetTooltip returns the same string
/// whatever variable it is given.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class TooltipAttribute : System.Attribute, IAttributeTooltip
{
    public string tooltip = string.Empty;

    //============================================================

    public TooltipAttribute(string tooltip)
    {
        this.tooltip = tooltip;
    }

    //============================================================

    public string GetTooltip(AttributeVariable variable)
    {
        return tooltip;
    }
}   
