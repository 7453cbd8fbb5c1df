/// <summary>
/// Two independent flag-and-text pairs, each with its own valid_to integer.
/// </summary>
public class ButtonEffect
{
	public bool effect;

	public int effect_valid_to;

	public string text;

	public int text_valid_to;
}
