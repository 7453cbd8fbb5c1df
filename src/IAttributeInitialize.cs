using UnityEngine;

//****************************************************
/// <summary>
/// 初期化属性.
/// </summary>
//****************************************************
public interface IAttributeInitialize
{
	//================================================
	// 公開メソッド.
	//================================================

	/// <summary>
	/// 初期化されます.
	/// </summary>
	/// <param name="variable">属性変数.</param>
	void Initialize(AttributeVariable variable);
}
