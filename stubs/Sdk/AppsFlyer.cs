// Stand-in for the AppsFlyer Unity plugin (static AppsFlyer API, plugin 4.x): records nothing and
// has no AppsFlyer id.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { }
	public static void setAppID(string appleAppId) { }
	public static void init(string devKey) { }
	public static void trackAppLaunch() { }
	public static void trackEvent(string eventName, string eventValue) { }
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
	public static string getAppsFlyerId() { return string.Empty; }
	public static void setCustomerUserID(string id) { }
	public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> extraParams) { }
	public static void updateServerUninstallToken(string token) { }
}
