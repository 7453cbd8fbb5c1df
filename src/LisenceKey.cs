/*
 * Chooses a license key string by the name of the active network setting. The name "product" gives
 * the product key, while "staging", any other name or no setting at all falls through to the
 * staging key. Both properties make this choice again on every read.
 */
using VelveRix;

public static class LisenceKey
{
    public static string ANDROID
    {
        get {
            switch (NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.name : null)
            {
                case "product": return "YOUR_ANDROID_LICENSE_KEY_PRODUCT";
                case "staging":
                default:
                    return "YOUR_ANDROID_LICENSE_KEY_STAGING";
            }

        }
    }
    public static string RAKUTEN
    {
        get {
            switch (NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.name : null)
            {
                case "product": return "YOUR_RAKUTEN_LICENSE_KEY_PRODUCT";
                case "staging":
                default:
                    return "YOUR_RAKUTEN_LICENSE_KEY_STAGING";
            }

        }
    }
}
