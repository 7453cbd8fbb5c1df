/// <summary>
/// Keeps an int field or property at or above minValue and, when a maximum was given, at or below
/// maxValue. The value must be a boxed int, or the casts throw.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class IntClampAttribute : System.Attribute, IAttributeErrorCheck, IAttributeReplaceDrawing
{
    public int minValue;

    public int maxValue;

    public bool showSlider;

    public bool hasMaxValue;

    //============================================================

    public IntClampAttribute(int minValue)
    {
        this.minValue = minValue;
        this.maxValue = 0;
        this.showSlider = false;

        this.hasMaxValue = false;
    }

    //============================================================

    public IntClampAttribute(int minValue, int maxValue, bool showSlider = false)
    {
        this.minValue = minValue;
        this.maxValue = maxValue;
        this.showSlider = showSlider;

        this.hasMaxValue = true;
    }

    //============================================================

    public bool IsError(AttributeVariable variable, bool drawing)
    {
        // While drawing, an out-of-range value is written back clamped before the check. For
        // example, with only a minimum of 1, a value of -3 becomes 1 and no error is reported;
        // outside drawing, -3 reports an error.
        if (drawing)
        {
            if (hasMaxValue)
            {
                variable.Value = UnityEngine.Mathf.Clamp((int)variable.Value, this.minValue, this.maxValue);
            }
            else
            {
                variable.Value = UnityEngine.Mathf.Max((int)variable.Value, this.minValue);
            }
        }

        if ((int)variable.Value < this.minValue)
        {
            return true;
        }
        else if (hasMaxValue && (int)variable.Value> this.maxValue)
        {
            return true;
        }

        return false;
    }

    public bool IsReplace(AttributeVariable variable)
    {
        // The slider is used only for a non-generic variable built with showSlider true, which
        // only the two-bound constructor can set.
        return !variable.isGeneric && this.showSlider;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
