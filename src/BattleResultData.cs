/// <summary>
/// What happened in a battle, sent with the battle result; the one_coin_* values count from the
/// last continue.
/// </summary>
[System.Serializable]
public class BattleResultData
{
	/// <summary>
	/// A serializer that writes fields by name writes these public fields under their own names, so
	/// renaming one changes the key it is written under.
	/// </summary>
	public int round;

	public int last_round;

	public int play_time;

	public int game_play_time;

	public int nothing_time;

	public int tap_count;

	public int boxed_count;

	public int chara_boxed_count;

	public int combo_count;

	public int max_combo_count;

	public int continue_count;

	public int hit_count;

	public int max_damage;

	public int min_damage;

	public int total_damage;

	public int line_ok_count;

	public int line_cancel_count;

	public int line_double_cancel_count;

	public int line_enemy_hit_count;

	public int line_bullet_hit_count;

	public int one_coin_attack_count;

	public int one_coin_damage_count;

	public int one_coin_heal_count;

	public int one_coin_max_damage;

	public int one_coin_min_damage;

	public int one_max_energy_count;

	public int one_max_territory_count;

	public int total_energy_count;

	public int total_territory_count;

	public int total_fielditem_count;

	/// <summary>
	/// None of the four arrays has an initializer, so in an object made with new they stay null
	/// until assigned, and readers must allow for that.
	/// </summary>
	public int[] total_attr_energy_counts;

	/// <summary>
	/// Unlike its neighbour, this per-attribute total holds FieldItemData entries rather than plain
	/// ints.
	/// </summary>
	public FieldItemData[] total_attr_fielditem_counts;

	public int[] attack_chara_counts;

	public int[] skill_chara_counts;
}
