using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// Debug log that formats its arguments and writes to the engine's log.
	/// </summary>
	public static class DWDebug
	{
		public static void Log( object message, params object[] args )
		{
			Debug.Log( Format( message, args ) );
		}

		public static void LogWarning( object message, params object[] args )
		{
			Debug.LogWarning( Format( message, args ) );
		}

		public static void LogError( object message, params object[] args )
		{
			Debug.LogError( Format( message, args ) );
		}

		private static string Format( object message, object[] args )
		{
			string text = message == null ? "Null" : message.ToString();
			return args == null || args.Length == 0 ? text : string.Format( text, args );
		}
	}
}
