/// <summary>
/// Hides a field or property only in the drawing pass: IsVisible returns false when drawing is true
/// and true otherwise.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class HidePropertyAttribute : System.Attribute, IAttributeVisible
{
    public HidePropertyAttribute()
    {
    }

    //============================================================

    public bool IsVisible(AttributeVariable variable, bool drawing)
    {
        return !drawing;
    }
}
