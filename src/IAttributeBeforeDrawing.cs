using UnityEngine;

//****************************************************
/// <summary>
/// 描画前属性.
/// </summary>
//****************************************************
public interface IAttributeBeforeDrawing
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// 描画の前に処理が実行されます.
	/// </summary>
	/// <param name="variable">属性変数.</param>
	void DrawBefore(AttributeVariable variable);
}
