using UnityEngine;

/// <summary>
/// UISpriteの拡張.
/// </summary>
public static class UISpriteExtension
{
	/// <summary>
	/// 仲良し度のアイコン.
	/// </summary>
	public static void ChangeClosenessIconSprite(this UISprite sprite, int closenessLevel)
	{
		AppUtil.ChangeClosenessIconSprite( sprite, closenessLevel );
	}
}
