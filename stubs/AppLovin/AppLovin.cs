// Stand-in for the AppLovin ads SDK: it initialises, and no rewarded video is ever ready.
public static class AppLovin
{
	public static void InitializeSdk() { }
	public static void SetUnityAdListener(string gameObjectName) { }
	public static void SetRewardedVideoUsername(string userName) { }
	public static void LoadRewardedInterstitial() { }
	public static bool IsIncentInterstitialReady() { return false; }
	public static void ShowRewardedInterstitial() { }
}
