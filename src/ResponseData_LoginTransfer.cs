/// <summary>
/// Returns the same identity fields as LoginStartup, plus tutorial progress, sub tutorial ids and
/// option data.
/// </summary>
public class ResponseData_LoginTransfer : ResponseData_Base
{
	public int user_id;

	public string auth_token;

	public string user_name;

	public string user_code;

	public string friend_code;

	public string transfar_code;

	public int tutorial_progress;

	public int[] sub_tutorial;

	public OptionData option_data;
}
