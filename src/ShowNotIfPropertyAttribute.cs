/// <summary>
/// The inverse of ShowIfProperty: hides a field or property when a sibling member, found through
/// "../" plus fieldName, matches any compare value, and shows it otherwise.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = true)]
public class ShowNotIfPropertyAttribute : System.Attribute, IAttributeVisible
{
    public string fieldName = string.Empty;

    public object[] compareValues;

    //============================================================

    public ShowNotIfPropertyAttribute(string fieldName, params object[] compareValues)
    {
        this.fieldName = fieldName;
        this.compareValues = compareValues;
    }

    //============================================================

    public bool IsVisible(AttributeVariable variable, bool drawing)
    {
        AttributeVariable field = variable.Find("../" + this.fieldName);
        object value = field.Value;

        // A null compare array hides the member only when the sibling's value is null. An empty
        // compare list never matches, so the member always shows.
        if (this.compareValues == null)
        {
            if (value == null)
            {
                return false;
            }
        }
        else
        {
            foreach (object compare in this.compareValues)
            {
                // For a [Flags] sibling, one shared bit is enough to hide the member. For example,
                // a value of A|B with compare value A hides it.
                if (EnumUtility.IsFlags(field.type) && EnumUtility.HasFlag((System.Enum)value, (System.Enum)compare))
                {
                    return false;
                }

                if (value == null)
                {
                    if (compare == null)
                    {
                        return false;
                    }
                }
                else if (value.Equals(compare))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
