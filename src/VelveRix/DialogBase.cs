/*
 * Base for dialogs: a subclass implements IsOpen, Open and Close and calls the protected Notify
 * methods at the matching moments. DialogManager subscribes to OnCloseStart and OnCloseFinish to
 * track which dialogs are shown.
 */
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// ダイアログの基底. Raises OnOpenStart, OnOpenFinish, OnCloseStart and OnCloseFinish in that order around one
	/// open and close.
	/// </summary>
	public abstract class DialogBase : MonoBehaviour, IMenuControl
	{
		public delegate void DialogEventDelegate(DialogBase dialog);

		public event DialogEventDelegate OnOpenStart;
		public event DialogEventDelegate OnOpenFinish;
		public event DialogEventDelegate OnCloseStart;
		public event DialogEventDelegate OnCloseFinish;

		public abstract bool IsOpen { get; }

		public abstract void Open();

		public abstract void Close();

		/// <summary>
		/// Each Notify method does nothing when no handler is subscribed, so a subclass may call
		/// them without checking.
		/// </summary>
		protected void NotifyOpenStart()
		{
			if( null != this.OnOpenStart )
			{
				this.OnOpenStart( this );
			}
		}

		protected void NotifyOpenFinish()
		{
			if( null != this.OnOpenFinish )
			{
				this.OnOpenFinish( this );
			}
		}

		protected void NotifyCloseStart()
		{
			if( null != this.OnCloseStart )
			{
				this.OnCloseStart( this );
			}
		}

		protected void NotifyCloseFinish()
		{
			if( null != this.OnCloseFinish )
			{
				this.OnCloseFinish( this );
			}
		}
	}
}
