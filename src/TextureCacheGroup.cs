/*
 * Integer texture cache group IDs: None 0 and Default 1, with Icon 10 and Banner 11 set apart.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// テクスチャキャッシュのグループ.
/// </summary>
//****************************************************
public static class TextureCacheGroup
{
	public const int Icon					= 10;
	public const int Banner					= 11;
	public const int Default				= 1;
	public const int None					= 0;
}
