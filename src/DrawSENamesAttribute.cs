/// <summary>
/// Shows the value as a pick from the SE names of SoundSetting.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DrawSENamesAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public bool IsReplace(AttributeVariable variable)
    {
        return true;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
