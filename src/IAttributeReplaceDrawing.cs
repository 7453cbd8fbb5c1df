using UnityEngine;

//****************************************************
/// <summary>
/// 描画置き換え属性.
/// </summary>
//****************************************************
public interface IAttributeReplaceDrawing
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// 描画処理が置き換えられています.
	/// </summary>
	/// <returns><c>true</c>, if replace was ised, <c>false</c> otherwise.</returns>
	/// <param name="variable">属性変数.</param>
	bool IsReplace(AttributeVariable variable);

	/// <summary>
	/// 描画方法を置き換えます.
	/// </summary>
	/// <param name="variable">属性変数.</param>
	void DrawReplace(AttributeVariable variable);
}
