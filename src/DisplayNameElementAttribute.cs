/// <summary>
/// Builds a name for a numbered element by putting its index in place of every "%d" in the
/// template. With increment set, counting starts from one instead of zero.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class DisplayNameElementAttribute : System.Attribute, IAttributeName
{
    public string name = string.Empty;

    public bool increment = false;

    //============================================================

    public DisplayNameElementAttribute(string name, bool increment = false)
    {
        this.name = name;

        this.increment = increment;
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
        // The variable's name must parse as an integer, or int.Parse throws. For example, with
        // template "Slot %d", name "0" and increment true, the result is "Slot 1".
        int index = int.Parse(variable.name);

        if (increment)
        {
            ++index;
        }

        return name.Replace("%d", index.ToString());
    }
}
