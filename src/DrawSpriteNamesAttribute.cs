/// <summary>
/// Shows the value as a pick from the sprite names of the atlas of the sprite held in the member named memberName.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DrawSpriteNamesAttribute : System.Attribute, IAttributeReplaceDrawing
{
    public string memberName;

    public bool allowEmpty;

    public DrawSpriteNamesAttribute(string memberName, bool allowEmpty = false)
    {
        this.memberName = memberName;
        this.allowEmpty = allowEmpty;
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
