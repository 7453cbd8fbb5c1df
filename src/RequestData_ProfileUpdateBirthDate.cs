/// <summary>
/// Request giving birth month and birth day as two separate integers.
/// </summary>
public class RequestData_ProfileUpdateBirthDate : RequestData_Base
{
	public int birth_month;

	public int birth_day;
}
