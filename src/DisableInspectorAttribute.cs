/// <summary>
/// When Initialize is called for a field or property, sets the variable's isEnable to false so it
/// is marked as not editable.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DisableInspectorAttribute : System.Attribute, IAttributeInitialize
{
    public DisableInspectorAttribute()
    {
    }

    //============================================================

    public void Initialize(AttributeVariable variable)
    {
        variable.isEnable = false;
    }
}
