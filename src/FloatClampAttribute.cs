/// <summary>
/// Keeps a float field or property at or above minValue and, when a maximum was given, at or below
/// maxValue. The value must be a boxed float, or the casts throw.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class FloatClampAttribute : System.Attribute, IAttributeErrorCheck, IAttributeReplaceDrawing
{
    public float minValue;

    public float maxValue;

    public bool showSlider;

    public bool hasMaxValue;

    //============================================================

    public FloatClampAttribute(float minValue)
    {
        this.minValue = minValue;
        this.maxValue = 0;
        this.showSlider = false;

        // With only a lower bound, maxValue stays 0 but is never read. showSlider is false here,
        // so IsReplace also declines.
        this.hasMaxValue = false;
    }

    //============================================================

    public FloatClampAttribute(float minValue, float maxValue, bool showSlider = false)
    {
        this.minValue = minValue;
        this.maxValue = maxValue;
        this.showSlider = showSlider;

        this.hasMaxValue = true;
    }

    //============================================================

    public bool IsError(AttributeVariable variable, bool drawing)
    {
        // In the drawing pass the value is first written back clamped, so the checks below then
        // pass. For example, with min 0 and max 1, a value of 1.5 becomes 1 and returns false when
        // drawing, but returns true outside drawing.
        if (drawing)
        {
            if (hasMaxValue)
            {
                variable.Value = UnityEngine.Mathf.Clamp((float)variable.Value, this.minValue, this.maxValue);
            }
            else
            {
                variable.Value = UnityEngine.Mathf.Max((float)variable.Value, this.minValue);
            }
        }

        if ((float)variable.Value < this.minValue)
        {
            return true;
        }
        else if (hasMaxValue && (float)variable.Value > this.maxValue)
        {
            return true;
        }

        return false;
    }

    public bool IsReplace(AttributeVariable variable)
    {
        // The slider replaces drawing only when it was asked for and the variable is not generic.
        return !variable.isGeneric && this.showSlider;
    }

    public void DrawReplace(AttributeVariable variable)
    {

    }
}
