/// <summary>
/// Request wrapping the BannerData of the clicked banner in one field.
/// </summary>
public class RequestData_KpiBannerClick : RequestData_Base
{
	public BannerData banner_data;
}
