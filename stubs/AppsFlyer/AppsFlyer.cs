// Stand-in for the AppsFlyer analytics SDK: accepts events and drops them.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { }
	public static void setAppID(string appId) { }
	public static void setCurrencyCode(string code) { }
	public static void setCustomerUserID(string id) { }
	public static void trackAppLaunch() { }
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}
