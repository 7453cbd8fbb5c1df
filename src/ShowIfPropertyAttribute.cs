/// <summary>
/// Shows a field or property only when a sibling member, found through "../" plus fieldName,
/// matches one of the compare values. AllowMultiple lets several conditions sit on one member.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = true)]
public class ShowIfPropertyAttribute : System.Attribute, IAttributeVisible
{
    public string fieldName = string.Empty;

    public object[] compareValues;

    //============================================================

    public ShowIfPropertyAttribute(string fieldName, params object[] compareValues)
    {
        this.fieldName = fieldName;
        this.compareValues = compareValues;
    }

    //============================================================

    public bool IsVisible(AttributeVariable variable, bool drawing)
    {
        AttributeVariable field = variable.Find("../" + this.fieldName);
        object value = field.Value;

        // Passing a single null to the constructor gives a null array rather than an empty one,
        // and then the member shows only when the sibling's value is null. An empty compare list
        // never matches, so the member stays hidden.
        if (this.compareValues == null)
        {
            if (value == null)
            {
                return true;
            }
        }
        else
        {
            foreach (object compare in this.compareValues)
            {
                // For a [Flags] sibling, any shared bit counts as a match. For example, a value of
                // A|B with compare value B shows the member.
                if(EnumUtility.IsFlags(field.type) && EnumUtility.HasFlag((System.Enum)value, (System.Enum)compare))
                {
                    return true;
                }

                if (value == null)
                {
                    if (compare == null)
                    {
                        return true;
                    }
                }
                else if (value.Equals(compare))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
