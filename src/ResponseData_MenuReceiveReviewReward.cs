/// <summary>
/// Returns success and reward received flags with a received count.
/// </summary>
public class ResponseData_MenuReceiveReviewReward : ResponseData_Base
{
	public bool success;

	public bool reward_receive;

	public int receive_num;
}
