/*
 * Maps a server error code to the ResultCode the request loop acts on, and reports whether
 * ErrorCodeDefine defines that code. The set of defined codes is read once by reflection over
 * ErrorCodeDefine's public static fields and kept for later calls. The switch and the set answer
 * separately, so every call sets resultCode, even for a code outside the set.
 */
using System.Collections.Generic;
using System.Reflection;
using ResultCode = AppHttpRequest.ResultCode;

/// <summary>
/// What the request loop does after each error code of ErrorCodeDefine.
/// </summary>
public static class ErrorDialogTypeDefine
{
	/// <summary>
	/// Holds the value of every public static field of ErrorCodeDefine; stays null until the first
	/// call of GetResultCodeFromErrorCode fills it.
	/// </summary>
	private static HashSet<int> definedCodes;

	/// <summary>
	/// False for a code ErrorCodeDefine does not define. Errors the player can put right (input,
	/// shortage, limits, closed schedules) close the dialog; server-side failures go to the title.
	/// </summary>
	public static bool GetResultCodeFromErrorCode(int errorCode, out ResultCode resultCode)
	{
		if (null == definedCodes)
		{
			definedCodes = new HashSet<int>();
			foreach (FieldInfo field in typeof(ErrorCodeDefine).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				// GetRawConstantValue throws for a field that is not a literal constant, and the
				// cast needs an int, so every public static field of ErrorCodeDefine must be an
				// int const; equal values across fields count once in the set.
				definedCodes.Add((int)field.GetRawConstantValue());
			}
		}
		// The chosen ResultCode does not depend on the set: the outcome of the switch comes first
		// and membership is checked only in the return.
		switch (errorCode)
		{
		// The only code that asks the loop to send the request again.
		case ErrorCodeDefine.CODE_UNKNOWN_ERROR:
			resultCode = ResultCode.Retry;
			break;
		case ErrorCodeDefine.CODE_MAINTENANCE:
			resultCode = ResultCode.Maintenance;
			break;
		case ErrorCodeDefine.CODE_VERSION_UP:
			resultCode = ResultCode.VersionUp;
			break;
		case ErrorCodeDefine.CODE_NEW_RESOURCE:
			resultCode = ResultCode.ResourceUpdate;
			break;
		// Codes grouped here close the dialog and leave the player on the current screen.
		case ErrorCodeDefine.CODE_MAINTENANCE_GACHA:
		case ErrorCodeDefine.CODE_FAILED_USER_NAME_EMPTY:
		case ErrorCodeDefine.CODE_FAILED_USER_NAME_CONTAIN_NGWORD:
		case ErrorCodeDefine.CODE_FAILED_USER_NAME_MAXLEN:
		case ErrorCodeDefine.CODE_FAILED_USER_NAME_CONTAIN_SPACE:
		case ErrorCodeDefine.CODE_FAILED_USER_PROFILE_COMMENT_CONTAIN_NGWORD:
		case ErrorCodeDefine.CODE_FAILED_USER_PROFILE_COMMENT_OVER_MAX_LENGTH:
		case ErrorCodeDefine.CODE_FAILED_PROFILE_TARGET_USERID_NOT_EXIST:
		case ErrorCodeDefine.CODE_FAILED_TRANSFER_CODE_NOTFOUND:
		case ErrorCodeDefine.CODE_FAILED_TRANSFER_CODE_ALREADY_USED:
		case ErrorCodeDefine.CODE_FAILED_USER_BIRTH_DATE_INVALID:
		case ErrorCodeDefine.CODE_FAILED_USER_RECEIVE_PRESENT_ITEM_OVER:
		case ErrorCodeDefine.CODE_FAILED_PARTY_NAME_CONTAIN_NGWORD:
		case ErrorCodeDefine.CODE_FAILED_PARTY_NAME_OVER_MAX_LENGTH:
		case ErrorCodeDefine.CODE_FAILED_EQUIP_REINFORCE_MONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_EQUIP_EVOLUTION_MONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_EQUIP_EXTENDED_SLOT_MAX_NUM_OVER:
		case ErrorCodeDefine.CODE_FAILED_UNIT_REINFORCE_MONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_UNIT_LIMITBREAK_MONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_UNIT_EXTENDED_SLOT_MAX_NUM_OVER:
		case ErrorCodeDefine.CODE_FAILED_FOLLOW_MAX:
		case ErrorCodeDefine.CODE_FAILED_FOLLOW_ALREADY:
		case ErrorCodeDefine.CODE_FAILED_FOLLOWER_MAX:
		case ErrorCodeDefine.CODE_FAILED_FOLLOWER_ALREADY:
		case ErrorCodeDefine.CODE_FAILED_FRIEND_SEARCH_OWN_ID:
		case ErrorCodeDefine.CODE_FAILED_FRIEND_SEARCH_NOTFOUND:
		case ErrorCodeDefine.CODE_FAILED_GACHA_SCHEDULE_INVALID:
		case ErrorCodeDefine.CODE_FAILED_GACHA_TIME_INVALID:
		case ErrorCodeDefine.CODE_FAILED_GACHA_COUNT_OVER_TOTAL:
		case ErrorCodeDefine.CODE_FAILED_GACHA_COUNT_OVER_DAILY:
		case ErrorCodeDefine.CODE_FAILED_STAMINA_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_CONDITION_NOT_SATISFIED:
		case ErrorCodeDefine.CODE_FAILED_QUEST_INVENTORY_OVER:
		case ErrorCodeDefine.CODE_FAILED_QUEST_UNIT_SLOT_OVER:
		case ErrorCodeDefine.CODE_FAILED_BATTLE_READY_STAMINA_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_SHOP_GOODS_SCHEDULE_INVALID:
		case ErrorCodeDefine.CODE_FAILED_GMONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_FMONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_VMONEY_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_PAYMENT_ITEM_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_PAYMENT_COUNT_OVER_TOTAL:
		case ErrorCodeDefine.CODE_FAILED_PAYMENT_COUNT_OVER_DAILY:
		case ErrorCodeDefine.CODE_FAILED_CHARGE_SHOP_FAMILY_SHARE_WAIT:
		case ErrorCodeDefine.CODE_FAILED_SERIALCODE_EMPTY_CODE:
		case ErrorCodeDefine.CODE_FAILED_SERIALCODE_MASTER_NOTFOUND:
		case ErrorCodeDefine.CODE_FAILED_SERIALCODE_INPUTCOUNT_OVER:
		case ErrorCodeDefine.CODE_FAILED_SERIALCODE_ALREADY_INPUT:
		case ErrorCodeDefine.CODE_FAILED_BANK_SCHEDULE_INVALID:
		case ErrorCodeDefine.CODE_FAILED_BANK_POINT_SHORTAGE:
		case ErrorCodeDefine.CODE_FAILED_RANKINGEVENT_SCHEDULE_INVALID:
			resultCode = ResultCode.ToClose;
			break;
		// Any code not listed above, including a code that ErrorCodeDefine does not define, sends
		// the player to the title.
		default:
			resultCode = ResultCode.ToTitle;
			break;
		}
		// A code absent from ErrorCodeDefine still returns with resultCode ToTitle, so a caller
		// must check this result before trusting resultCode.
		return definedCodes.Contains(errorCode);
	}
}
