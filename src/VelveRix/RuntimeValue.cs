/*
 * Holds runtime values by integer id in a static dictionary; each typed property reads or writes
 * one fixed RuntimeValueKind id through Get and Set. Set stores a value only when it differs from
 * the held one, then runs the delegate that AddChanged built for that id. Contains asks
 * RuntimeValueSetting rather than the stored values, so an id can be defined but never set, and
 * then Get returns default(T).
 */
using System;
using System.Collections.Generic;

namespace VelveRix
{
	/// <summary>
	/// The values of RuntimeValueSetting by id, with callbacks run when a value changes.
	/// </summary>
	public static class RuntimeValue
	{
		private static Dictionary<int, object> values = new Dictionary<int, object>();
		private static Dictionary<int, Action> changed = new Dictionary<int, Action>();

		public static string UserName
		{
			get { return Get<string>((int)RuntimeValueKind.eUserName); }
			set { Set((int)RuntimeValueKind.eUserName, value); }
		}

		public static int GameMoney
		{
			get { return Get<int>((int)RuntimeValueKind.eGameMoney); }
			set { Set((int)RuntimeValueKind.eGameMoney, value); }
		}

		public static int ChargeVMoney
		{
			get { return Get<int>((int)RuntimeValueKind.eChargeVMoney); }
			set { Set((int)RuntimeValueKind.eChargeVMoney, value); }
		}

		public static int FreeVMoney
		{
			get { return Get<int>((int)RuntimeValueKind.eFreeVMoney); }
			set { Set((int)RuntimeValueKind.eFreeVMoney, value); }
		}

		public static int NewsBadgeNum
		{
			get { return Get<int>((int)RuntimeValueKind.eNewsBadgeNum); }
			set { Set((int)RuntimeValueKind.eNewsBadgeNum, value); }
		}

		public static int CurrentStamina
		{
			get { return Get<int>((int)RuntimeValueKind.eCurrentStamina); }
			set { Set((int)RuntimeValueKind.eCurrentStamina, value); }
		}

		public static int MaxStamina
		{
			get { return Get<int>((int)RuntimeValueKind.eMaxStamina); }
			set { Set((int)RuntimeValueKind.eMaxStamina, value); }
		}

		public static string RemainStaminaRecoverTime
		{
			get { return Get<string>((int)RuntimeValueKind.eRemainStaminaRecoverTime); }
			set { Set((int)RuntimeValueKind.eRemainStaminaRecoverTime, value); }
		}

		public static int FriendBadgeNum
		{
			get { return Get<int>((int)RuntimeValueKind.eFriendBadgeNum); }
			set { Set((int)RuntimeValueKind.eFriendBadgeNum, value); }
		}

		public static int StaminaShardNum
		{
			get { return Get<int>((int)RuntimeValueKind.eStaminaShardNum); }
			set { Set((int)RuntimeValueKind.eStaminaShardNum, value); }
		}

		public static int AffiliationForce
		{
			get { return Get<int>((int)RuntimeValueKind.eAffiliationForce); }
			set { Set((int)RuntimeValueKind.eAffiliationForce, value); }
		}

		public static int PresentBoxBadgeNum
		{
			get { return Get<int>((int)RuntimeValueKind.ePresentBoxBadgeNum); }
			set { Set((int)RuntimeValueKind.ePresentBoxBadgeNum, value); }
		}

		/// <summary>
		/// True when RuntimeValueSetting defines id.
		/// </summary>
		public static bool Contains(int id)
		{
			return null != RuntimeValueSetting.Find(id);
		}

		/// <summary>
		/// default(T) for a value never set.
		/// </summary>
		public static T Get<T>(int id)
		{
			object value;
			// The cast unboxes the stored object, so the type read must match the type written: an
			// int read back with Get<long> throws InvalidCastException.
			return values.TryGetValue(id, out value) ? (T)value : default(T);
		}

		/// <summary>
		/// Runs the change callbacks of id when the value differs from the one held.
		/// </summary>
		private static void Set<T>(int id, T value)
		{
			object old;
			// An id with no entry always stores and notifies, even for default values. For
			// example, a first GameMoney = 0 fires the callbacks, and a second GameMoney = 0
			// returns here.
			if (values.TryGetValue(id, out old) && Equals(old, value))
			{
				return;
			}
			values[id] = value;
			Action callback;
			// The null check is needed because removing the last handler leaves a null delegate
			// under the id.
			if (changed.TryGetValue(id, out callback) && null != callback)
			{
				// The value is stored before the callback runs, so a handler that reads it through
				// Get sees the new value.
				callback();
			}
		}

		public static void AddChanged(int id, Action callback)
		{
			Action current;
			changed.TryGetValue(id, out current);
			// A missing id leaves current null, and null + callback is just callback. Adding the
			// same callback twice makes it run twice for each change.
			changed[id] = current + callback;
		}

		public static void AddChanged(RuntimeValueKind kind, Action callback)
		{
			AddChanged((int)kind, callback);
		}

		public static void RemoveChanged(int id, Action callback)
		{
			Action current;
			if (changed.TryGetValue(id, out current))
			{
				// Removing the last handler stores null and keeps the key, which Set allows for.
				changed[id] = current - callback;
			}
		}

		public static void RemoveChanged(RuntimeValueKind kind, Action callback)
		{
			RemoveChanged((int)kind, callback);
		}
	}
}
