using UnityEngine;

/// <summary>
/// UILabelの拡張.
/// </summary>
public static class UILabelExtension
{
	/// <summary>
	/// Sets the text unless the label is null; null text shows as empty.
	/// </summary>
	public static void SafeText(this UILabel label, string text)
	{
		if( null != label )
		{
			label.text = text ?? string.Empty;
		}
	}
}
