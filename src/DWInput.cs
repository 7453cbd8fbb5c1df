using UnityEngine;
using VelveRix;

/// <summary>
/// 入力ロック. Each Lock needs its own Unlock; input is locked while any lock is held.
/// </summary>
public static class DWInput
{
	private static int s_LockCount;

	public static bool IsInputLock
	{
		get
		{
			return 0 < s_LockCount;
		}
	}

	public static void Lock()
	{
		s_LockCount++;
	}

	public static void Unlock()
	{
		if( 0 >= s_LockCount )
		{
			DWDebug.LogWarning( "ロックされていない入力のロック解除。" );
			return;
		}
		s_LockCount--;
	}
}
