/// <summary>
/// Reports an error when a field or property holds null, or holds an empty string.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DisallowNullOrEmptyAttribute : System.Attribute, IAttributeErrorCheck
{
    public DisallowNullOrEmptyAttribute()
    {
    }

    //============================================================

    public bool IsError(AttributeVariable variable, bool drawing)
    {
        // A null value fails this string test and falls through to the null check below, which
        // returns true.
        if(variable.Value is string)
        {
            return string.IsNullOrEmpty((string)variable.Value);
        }

        return variable.Value == null;
    }
}
