/*
 * Eleven sort keys, from stats such as HP and speed to rarity and category.
 */
using UnityEngine;

/// <summary>
/// ソートキー
/// </summary>
public enum SortKey
{
	HP,
	ATTACK,
	DEFENSE,
	SPEED,
	INT,
	LUCK,
	GET,
	LEVEL,
	RARITY,
	EQUIP_CATEGORY,
	RESONANCE_TYPE
}
