using UnityEngine;

//****************************************************
/// <summary>
/// 名前属性.
/// </summary>
//****************************************************
public interface IAttributeName
{
	//================================================
	// プロパティ.
	//================================================
	/// <summary>
	/// 属性要素を持っているかどうか.
	/// </summary>
	/// <value><c>true</c> if this instance is element; otherwise, <c>false</c>.</value>
	bool IsElement { get; }

	//================================================
	// 公開メソッド.
	//================================================
	/// <summary>
	/// 名前を取得する.
	/// </summary>
	/// <returns>名前.</returns>
	/// <param name="variable">属性変数.</param>
	string GetName(AttributeVariable variable);
}
