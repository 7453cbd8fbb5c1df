/// <summary>
/// The ids of the runtime values defined in the RuntimeValueSetting asset.
/// </summary>
public enum RuntimeValueKind
{
	eUserName = 1,
	eGameMoney = 2,
	eChargeVMoney = 3,
	eFreeVMoney = 4,
	eNewsBadgeNum = 5,
	eCurrentStamina = 6,
	eMaxStamina = 7,
	eRemainStaminaRecoverTime = 8,
	eFriendBadgeNum = 9,
	eStaminaShardNum = 10,
	eAffiliationForce = 11,
	ePresentBoxBadgeNum = 12,
}
