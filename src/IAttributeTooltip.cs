using UnityEngine;

//****************************************************
/// <summary>
/// ツールチップ属性.
/// </summary>
//****************************************************
public interface IAttributeTooltip
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// ツールチップを取得する.
	/// </summary>
	/// <returns>ツールチップ.</returns>
	/// <param name="variable">属性変数.</param>
	string GetTooltip(AttributeVariable variable);
}
