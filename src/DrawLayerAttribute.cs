/// <summary>
/// Takes no settings. It replaces the drawing of any field or property it marks, since IsReplace
/// returns true for every variable.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DrawLayerAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public DrawLayerAttribute()
    {

    }

    //============================================================

    public bool IsReplace(AttributeVariable variable)
    {
        return true;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
