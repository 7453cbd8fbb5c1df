using UnityEngine;

//****************************************************
/// <summary>
/// 描画後属性.
/// </summary>
//****************************************************
public interface IAttributeAfterDrawing
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// 描画の後に処理が実行されます.
	/// </summary>
	/// <param name="variable">属性変数.</param>
	void DrawAfter(AttributeVariable variable);
}
