/// <summary>
/// Orders a class either by a number or by another Type. orderType records which constructor ran,
/// so readers know whether order or type holds the meaningful value.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class ComponentOrderAttribute : System.Attribute
{
    public enum OrderType
    {
        Type,
        Number,
    }

    //============================================================

    public uint order;

    public System.Type type;

    /// <summary>
    /// The Number default is overwritten by each constructor, so it only matters if neither
    /// constructor runs.
    /// </summary>
    public OrderType orderType = OrderType.Number;

    //============================================================

    public ComponentOrderAttribute(uint order)
    {
        this.order = order;
        this.orderType = OrderType.Number;
    }

    //============================================================

    public ComponentOrderAttribute(System.Type type)
    {
        this.type = type;
        this.orderType = OrderType.Type;
    }
}
