using UnityEngine;

//****************************************************
/// <summary>
/// 表示属性.
/// </summary>
//****************************************************
public interface IAttributeVisible
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// 表示領域.
	/// </summary>
	/// <returns><c>true</c>, if visible was ised, <c>false</c> otherwise.</returns>
	/// <param name="variable">属性変数.</param>
	/// <param name="drawing">描画時チェックの場合は true 、事前チェックの場合は false</param>
	bool IsVisible(AttributeVariable variable, bool drawing);
}
