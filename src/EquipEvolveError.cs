using UnityEngine;

//****************************************************
/// <summary>
/// 装備進化エラー.
/// </summary>
//****************************************************
public enum EquipEvolveError
{
	/// <summary>
	/// 進化可能.
	/// </summary>
	OK					= (0),

	/// <summary>
	/// 進化コードが0.
	/// </summary>
	NG_NON_EVOLVE_ID	= (1 << 0),

	/// <summary>
	/// レベルが足りない.
	/// </summary>
	NG_LEVEL_SHORTAGE	= (1 << 1),

	/// <summary>
	/// 素材が足りない.
	/// </summary>
	NG_MATERIAL_SHORTAGE= (1 << 2),

	/// <summary>
	/// ゲーム内通貨が足りない.
	/// </summary>
	NG_COST_SHORTAGE	= (1 << 3)
}
