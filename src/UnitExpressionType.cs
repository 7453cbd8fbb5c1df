using UnityEngine;

/// <summary>
/// ユニット画像の表情.
/// </summary>
public enum UnitExpressionType
{
	/// <summary>
	/// Numbering starts at 1, so default(UnitExpressionType) is 0 and matches no member.
	/// </summary>
	OPEN_EYES = 1,
	CLESE_EYES = 2,
}
