using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// Plays a sound effect on the UI events of its object while enabled; clicks follow
	/// PlayAnimationTrigger.ClickEventIsOnButtonClick so a click plays once.
	/// </summary>
	public class PlaySoundTrigger : DWBehaviour
	{
		[SerializeField, DisplayName("On Press")]
		private string m_OnPress;
		[SerializeField, DisplayName("On Click")]
		private string m_OnClick;
		[SerializeField, DisplayName("On Long Press")]
		private string m_OnLongPress;

		private void OnPress(bool press)
		{
			if (press)
			{
				PlaySE(m_OnPress);
			}
		}

		private void OnButtonClick()
		{
			if (PlayAnimationTrigger.ClickEventIsOnButtonClick)
			{
				PlaySE(m_OnClick);
			}
		}

		private void OnClick()
		{
			if (!PlayAnimationTrigger.ClickEventIsOnButtonClick)
			{
				PlaySE(m_OnClick);
			}
		}

		private void OnLongPress()
		{
			PlaySE(m_OnLongPress);
		}

		private void PlaySE(string name)
		{
			if (enabled && !string.IsNullOrEmpty(name))
			{
				SEPlayer.Play(name);
			}
		}
	}
}
