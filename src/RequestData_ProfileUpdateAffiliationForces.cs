/// <summary>
/// Request carrying a single affiliation_forces integer value to store.
/// </summary>
public class RequestData_ProfileUpdateAffiliationForces : RequestData_Base
{
	public int affiliation_forces;
}
