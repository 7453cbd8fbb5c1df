/// <summary>
/// Payment kinds, as the shop categories they are bought in.
/// </summary>
public static class PaymentMasterDataManager
{
	public static class PaymentMethod
	{
		/// <summary>
		/// Continuing a battle.
		/// </summary>
		public const int GOLD = 2;
	}
}
