/// <summary>
/// Groups prizes sharing one rarity together with that rarity's float percentage.
/// </summary>
public class GachaRateInfoGroup
{
	public int rarity;

	public float percentage;

	public GachaPrize[] prize_list;
}
