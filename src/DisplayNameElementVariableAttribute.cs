/// <summary>
/// Names an element after the value of one of its own members. The member is looked up through the
/// variable's indexer by variableName, and its value's ToString becomes the label.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DisplayNameElementVariableAttribute : System.Attribute, IAttributeName
{
    public string variableName = string.Empty;

    //============================================================

    public DisplayNameElementVariableAttribute(string variableName)
    {
        this.variableName = variableName;
    }

    //============================================================

    public bool IsElement
    {
        get
        {
            return true;
        }
    }

    public string GetName(AttributeVariable variable)
    {
        AttributeVariable temp = variable[variableName];
        if (temp != null)
        {
            return temp.Value.ToString();
        }

        // When the indexer finds no member by that name, the element keeps its plain variable
        // name.
        return variable.name;
    }
}
