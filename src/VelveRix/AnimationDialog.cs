using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// アニメーションするダイアログ. Open shows the object and plays the open animation of its Animation; Close plays
	/// the close animation and then hides the object. Without the animation each takes one frame.
	/// </summary>
	public class AnimationDialog : DialogBase
	{
		private enum State
		{
			Closed,
			Opening,
			Opened,
			Closing,
		}

		[SerializeField]
		[DisplayName("アニメーション")]
		private Animation m_DialogAnimation;

		[SerializeField]
		[DisplayName("オープンアニメーション名")]
		private string m_OpenAnimationName = "Open";

		[SerializeField]
		[DisplayName("クローズアニメーション名")]
		private string m_CloseAnimationName = "Close";

		private State m_State = State.Closed;
		private Coroutine m_Sequence;
		private List<IEnumerator> m_StackedRoutines = new List<IEnumerator>();

		/// <summary>
		/// True once opened until closing starts.
		/// </summary>
		public override bool IsOpen
		{
			get
			{
				return State.Opened == this.m_State;
			}
		}

		/// <summary>
		/// True from the start of opening until closing starts.
		/// </summary>
		public bool IsOpening
		{
			get
			{
				return State.Opening == this.m_State || State.Opened == this.m_State;
			}
		}

		protected virtual void Awake()
		{
			if( null == this.m_DialogAnimation )
			{
				this.m_DialogAnimation = this.GetComponent<Animation>();
			}
		}

		public override void Open()
		{
			this.gameObject.SetActive( true );
			this.StopSequence();
			this.m_State = State.Opening;
			this.NotifyOpenStart();
			this.m_Sequence = this.StartCoroutine( this.OpenSequence() );

			foreach( IEnumerator routine in this.m_StackedRoutines )
			{
				this.StartCoroutine( routine );
			}
			this.m_StackedRoutines.Clear();
		}

		public override void Close()
		{
			if( State.Closed == this.m_State || State.Closing == this.m_State )
			{
				return;
			}
			this.StopSequence();
			this.m_State = State.Closing;
			this.NotifyCloseStart();
			this.m_Sequence = this.StartCoroutine( this.CloseSequence() );
		}

		/// <summary>
		/// Starts the routine now if the object is active, otherwise when the dialog next opens.
		/// </summary>
		public void StartOrStackCoroutine(IEnumerator routine)
		{
			if( this.gameObject.activeInHierarchy )
			{
				this.StartCoroutine( routine );
			}
			else
			{
				this.m_StackedRoutines.Add( routine );
			}
		}

		private IEnumerator OpenSequence()
		{
			yield return this.PlayAnimation( this.m_OpenAnimationName );
			this.m_State = State.Opened;
			this.m_Sequence = null;
			this.NotifyOpenFinish();
		}

		private IEnumerator CloseSequence()
		{
			yield return this.PlayAnimation( this.m_CloseAnimationName );
			this.m_State = State.Closed;
			this.m_Sequence = null;
			// Hidden before the event, so a handler may open the dialog again.
			this.gameObject.SetActive( false );
			this.NotifyCloseFinish();
		}

		private IEnumerator PlayAnimation(string animationName)
		{
			if( null != this.m_DialogAnimation && !string.IsNullOrEmpty(animationName) && this.m_DialogAnimation.Play(animationName) )
			{
				while( this.m_DialogAnimation.isPlaying )
				{
					yield return null;
				}
			}
			else
			{
				yield return null;
			}
		}

		private void StopSequence()
		{
			if( null != this.m_Sequence )
			{
				this.StopCoroutine( this.m_Sequence );
				this.m_Sequence = null;
			}
		}
	}
}
