/*
 * Names of three text data sets, Tips, Error and Default, each equal to its constant name.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// テキストデータ名.
/// </summary>
//****************************************************
public static class TextDataNames
{
	public const string Tips				= "Tips";
	public const string Error				= "Error";
	public const string Default				= "Default";
}
