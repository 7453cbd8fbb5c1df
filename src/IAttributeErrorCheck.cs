using UnityEngine;

//****************************************************
/// <summary>
/// エラーチェック属性.
/// </summary>
//****************************************************
public interface IAttributeErrorCheck
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// エラーかどうかのチェックを行います.
	/// </summary>
	/// <param name="variable">属性変数.</param>
	/// <param name="drawing">描画時チェックの場合は true 、事前チェックの場合は false</param>
	bool IsError(AttributeVariable variable, bool drawing);
}
