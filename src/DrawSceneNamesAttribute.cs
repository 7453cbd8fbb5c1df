/// <summary>
/// Shows the value as a pick from the scene names of SceneSetting.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DrawSceneNamesAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public bool IsReplace(AttributeVariable variable)
    {
        return true;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
