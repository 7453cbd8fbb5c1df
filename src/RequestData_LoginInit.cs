/// <summary>
/// Empty request deriving from RequestData_Base; carries only the base fields.
/// </summary>
public class RequestData_LoginInit : RequestData_Base
{
}
