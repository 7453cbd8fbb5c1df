// Stand-in for the push notification plug-in: there is no push service, so no device is ever registered and local notifications are dropped.
using System.Collections;

public static class PushNotificationManager
{
	public static bool IsRegister;
	public static string RegisterId;

	public static IEnumerator RegisterDevice() { yield break; }
	public static void SendLocal(int id, string title, string message, int delaySeconds) { }
	public static void Cancel(int id) { }
}
