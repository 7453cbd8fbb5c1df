/// <summary>
/// Returns the stored option data in a single OptionData field.
/// </summary>
public class ResponseData_MenuUpdateUserOption : ResponseData_Base
{
	public OptionData option_data;
}
