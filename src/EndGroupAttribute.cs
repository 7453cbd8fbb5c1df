/// <summary>
/// A marker for a field or property that carries no data or methods.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class EndGroupAttribute : System.Attribute
{
    public EndGroupAttribute()
    {
    }
}
