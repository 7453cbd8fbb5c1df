using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// ダイアログ管理. Keeps the dialogs it opened until they finish closing; an exclusive open while another dialog
	/// is shown is reserved and opens when the shown ones have closed.
	/// </summary>
	public static class DialogManager
	{
		private static List<DialogBase> s_OpenList = new List<DialogBase>();
		private static List<DialogBase> s_ClosingList = new List<DialogBase>();
		private static Queue<DialogBase> s_ReserveQueue = new Queue<DialogBase>();

		/// <summary>
		/// Raised when the last shown dialog starts closing and none is reserved.
		/// </summary>
		public static Action OnCloseStartDialogLast;

		/// <summary>
		/// Raised when the last shown dialog has closed and none is reserved.
		/// </summary>
		public static Action OnCloseFinishDialogLast;

		/// <summary>
		/// True while a dialog is open or closing; dialogs destroyed with their scene no longer count.
		/// </summary>
		public static bool IsActive
		{
			get
			{
				s_OpenList.RemoveAll( (d) => null == d );
				s_ClosingList.RemoveAll( (d) => null == d );
				return 0 < s_OpenList.Count + s_ClosingList.Count;
			}
		}

		/// <summary>
		/// ダイアログを開く. Returns true when the dialog opened now, false when it was reserved (or is null).
		/// </summary>
		public static bool Open(DialogBase dialog, bool exclusive)
		{
			if( null == dialog )
			{
				return false;
			}
			if( exclusive && IsActive )
			{
				if( !s_ReserveQueue.Contains(dialog) )
				{
					s_ReserveQueue.Enqueue( dialog );
				}
				return false;
			}
			OpenCore( dialog );
			return true;
		}

		/// <summary>
		/// 全て閉じる. With nothing shown, OnCloseFinishDialogLast is raised at once.
		/// </summary>
		public static void CloseAll()
		{
			if( !IsActive )
			{
				if( null != OnCloseFinishDialogLast )
				{
					OnCloseFinishDialogLast();
				}
				return;
			}
			foreach( DialogBase dialog in s_OpenList.ToArray() )
			{
				dialog.Close();
			}
		}

		/// <summary>
		/// 予約の破棄.
		/// </summary>
		public static void ClearReserve()
		{
			s_ReserveQueue.Clear();
		}

		/// <summary>
		/// Forgets every dialog, reservation and handler without closing anything.
		/// </summary>
		public static void Clear()
		{
			foreach( DialogBase dialog in s_OpenList.ToArray() )
			{
				Release( dialog );
			}
			foreach( DialogBase dialog in s_ClosingList.ToArray() )
			{
				Release( dialog );
			}
			s_OpenList.Clear();
			s_ClosingList.Clear();
			s_ReserveQueue.Clear();
			OnCloseStartDialogLast = null;
			OnCloseFinishDialogLast = null;
		}

		private static void OpenCore(DialogBase dialog)
		{
			if( !s_OpenList.Contains(dialog) )
			{
				s_ClosingList.Remove( dialog );
				Release( dialog );
				s_OpenList.Add( dialog );
				dialog.OnCloseStart += OnCloseStart;
				dialog.OnCloseFinish += OnCloseFinish;
			}
			dialog.Open();
		}

		private static void Release(DialogBase dialog)
		{
			dialog.OnCloseStart -= OnCloseStart;
			dialog.OnCloseFinish -= OnCloseFinish;
		}

		private static void OnCloseStart(DialogBase dialog)
		{
			s_OpenList.Remove( dialog );
			if( !s_ClosingList.Contains(dialog) )
			{
				s_ClosingList.Add( dialog );
			}
			if( 0 == s_OpenList.Count && 0 == s_ReserveQueue.Count && null != OnCloseStartDialogLast )
			{
				OnCloseStartDialogLast();
			}
		}

		private static void OnCloseFinish(DialogBase dialog)
		{
			Release( dialog );
			s_ClosingList.Remove( dialog );
			if( IsActive )
			{
				return;
			}
			if( 0 < s_ReserveQueue.Count )
			{
				OpenCore( s_ReserveQueue.Dequeue() );
			}
			else if( null != OnCloseFinishDialogLast )
			{
				OnCloseFinishDialogLast();
			}
		}
	}
}
