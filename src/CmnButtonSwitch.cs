using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;


/// <summary>
/// スイッチボタンクラス.
/// </summary>
public class CmnButtonSwitch : DWBehaviour
{
	/// <summary>
	/// スイッチONアニメーション.
	/// </summary>
	[DisplayName("スイッチONアニメーション")]
	[SerializeField]
	private AnimationClip m_OnAnim;
	
	/// <summary>
	/// スイッチOFFアニメーション.
	/// </summary>
	[DisplayName("スイッチOFFアニメーション")]
	[SerializeField]
	private AnimationClip m_OffAnim;
	
	/// <summary>
	/// アニメーションコンポーネント.
	/// </summary>
	[DisplayName("アニメーションコンポーネント")]
	[SerializeField]
	private Animation m_Animation;


	/// <summary>
	/// 番号.
	/// </summary>
	private int m_Number = -1;
	
	/// <summary>
	/// スイッチが押された時に呼ばれる関数.
	/// </summary>
	private System.Action<int, bool> m_SwitchChangeAction;

	private bool isSwitchingOn=false;

	private bool isSwitchingOff=false;

	private bool isActive=false;

   
	private bool isLocked = false;
		
	/// <summary>
	/// Switchを「オン（切り替え中含）にしているか.
	/// </summary>
	/// <value><c>true</c> if is switching on; otherwise, <c>false</c>.</value>
	public bool IsSwitchingOn
	{
		get{return isSwitchingOn;}
		private set{isSwitchingOn = value;}
	}

	/// <summary>
	/// Switchを「オフ（切り替え中含）にしているか.
	/// </summary>
	/// <value><c>true</c> if is switching off; otherwise, <c>false</c>.</value>
	public bool IsSwitchingOff
	{
		get{return isSwitchingOff;}
		private set{isSwitchingOff = value;}
	}

	/// <summary>
	/// Switchが有効か.
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool IsActive
	{
		get{return isActive;}
		private set{isActive = value;}
	}

    /// <summary>
    /// Switchのロックを行う
    /// </summary>
    /// <value><c>true</c> is lock; otherwise, <c>false</c>.</value>
    public bool IsLocked
    {
        get { return isLocked; }
        private set { isLocked = value; }
    }

	/// <summary>
	/// 開始処理.
	/// </summary>
	private void Start()
	{
		// The state set by SetData before Start is applied without visible animation.
		this.ForceSetActive(this.IsActive);
	}

	/// <summary>
	/// 無効化時の処理.
	/// </summary>
	private void OnDisable()
	{
		if (IsSwitchingOn || IsSwitchingOff)
		{
			StopAllCoroutines();
			// Disabling stops the coroutine before it can unlock input. The state is therefore
			// settled to the transition's target here, and input is unlocked so it does not stay
			// locked.
			IsActive = IsSwitchingOn;
			IsSwitchingOn = false;
			IsSwitchingOff = false;

			// 入力をアンロック.
			DWInput.Unlock();
		}
	}
	
	/// <summary>
	/// 設定.
	/// </summary>
	/// <param name="number">Number.</param>
	/// <param name="is_active">Is active.</param>
	/// <param name="switch_change_action">Switch change action.</param>
	public void SetData(int number, bool is_active, System.Action<int, bool> switch_change_action)
	{
		m_Number = number;
		IsActive = is_active;
		m_SwitchChangeAction = switch_change_action;
		
		// アニメーションを設定する.
		if(null != m_OnAnim)
		{
			// Clips are registered by name so that Play(name) can find them. Every SetData call
			// adds them again.
			m_Animation.AddClip(m_OnAnim, m_OnAnim.name);
		}
		if(null != m_OffAnim)
		{
			m_Animation.AddClip(m_OffAnim, m_OffAnim.name);
		}
	}
	
	/// <summary>
	/// 強制的に状態を設定する.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void ForceSetActive(bool flag)
	{
		IsActive = flag;
		if(flag)
		{
			// スイッチONのアニメを再生する.
			m_Animation.Play(m_OnAnim.name);
			// Setting time to the clip length jumps to the final pose. This path uses both clips
			// without null checks.
			m_Animation[m_OnAnim.name].time = m_OnAnim.length;
		}
		else
		{
			// スイッチOFFのアニメを再生する.
			m_Animation.Play(m_OffAnim.name);
			m_Animation[m_OffAnim.name].time = m_OffAnim.length;
		}
	}

	/// <summary>
	/// Switchを 切り替え不可（ロック）にする.
	/// </summary>
	public void Lock()
	{
        IsLocked = true;
	}

	/// <summary>
	/// Switchを 切り替え可能（アンロック）にする.
	/// </summary>
	public void UnLock()
	{
        IsLocked = false;
	}

	/// <summary>
	/// スイッチがタッチされた時に呼ばれる.
	/// </summary>
	public void OnClickSwitch()
	{
        if (IsLocked)
        {
            return;
        }

        // Toggles relative to the settled state, which is still the old state during a transition.
        SwitchChange(!IsActive);
	}
	
	/// <summary>
	/// Switchの切り替え.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	private void SwitchChange(bool flag)
    {
        if (IsLocked)
        {
            return;
        }

        // A second tap during a transition is ignored, so animations never overlap and input is
        // locked only once. Each Lock is paired with an Unlock in the coroutines or OnDisable.
        if (IsSwitchingOn == true)
		{
			return;
		}
		
		if (IsSwitchingOff == true)
		{
			return;
		}
		
		// 入力をロック.
		DWInput.Lock();

		if (m_SwitchChangeAction != null)
		{
			// The callback runs before the animation with the requested state.
			m_SwitchChangeAction(m_Number, flag);
		}

		if (flag == true)
		{
			IsSwitchingOn = true;
			StartCoroutine(SwitchOnCoroutine());
		}
		else
		{
			IsSwitchingOff = true;
			StartCoroutine(SwitchOffCoroutine());
		}
	}
	
	/// <summary>
	/// Switchを on にする.
	/// </summary>
	private IEnumerator SwitchOnCoroutine()
	{
		// スイッチONのアニメを再生する.
		if(null != m_OnAnim)
		{
			m_Animation.Play(m_OnAnim.name);
			
			// アニメ終了を待つ.
			while (m_Animation.isPlaying == true)
			{
				// Waits while any clip on the component is playing.
				yield return null;
			}
		}
		
		IsSwitchingOn = false;
		// IsActive changes only after the animation finishes.
		IsActive = true;
		
		// 入力をアンロック.
		DWInput.Unlock();
	}
	
	/// <summary>
	/// Switchを off にする.
	/// </summary>
	/// <returns>The off flow.</returns>
	private IEnumerator SwitchOffCoroutine()
	{
		// スイッチOFFのアニメを再生する.
		if(null != m_OffAnim)
		{
			m_Animation.Play(m_OffAnim.name);
			
			// アニメ終了を待つ.
			while (m_Animation.isPlaying == true)
			{
				yield return null;
			}
		}
		
		IsSwitchingOff = false;
		IsActive = false;
		
		// 入力をアンロック.
		DWInput.Unlock();
	}
}
