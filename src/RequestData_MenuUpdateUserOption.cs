/// <summary>
/// Request wrapping the OptionData to store in a single field.
/// </summary>
public class RequestData_MenuUpdateUserOption : RequestData_Base
{
	public OptionData option_data;
}
