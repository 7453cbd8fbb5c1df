using UnityEngine;

//****************************************************
/// <summary>
/// 所持金の種別定義.
/// </summary>
//****************************************************
public enum CurrencyType
{
	/// <summary>
	/// ゲーム内通貨.
	/// </summary>
	GameMoney,

	/// <summary>
	/// 無料有償通貨.
	/// </summary>
	FreeVMoney,

	/// <summary>
	/// 有償通貨.
	/// </summary>
	ChargeVMoney
}
