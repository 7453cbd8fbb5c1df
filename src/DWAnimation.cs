/*
 * Plays, pauses, changes the speed of and stops every legacy Animation on this object and its
 * children as one group, and can tear the object down once they all finish. The Play and
 * PlayAnimationExpire methods activate the object and start each animation, and the Expire
 * variants also arm an end check that Update polls each frame. When no animation is playing any
 * more, Update asks the optional callback whether to finish, then destroys or deactivates the
 * object. With m_AnimationCheckEnable set, Update re-arms the check whenever playback starts
 * again, so an object that animates repeatedly keeps being watched.
 */
using UnityEngine;

/// <summary>
/// 管理下にあるアニメーションを再生する
/// </summary>
[ExecuteInEditMode]
public class DWAnimation : MonoBehaviour
{
	//自動で再生終了後に破棄するかどうか
	public bool m_AutoPlayEndDestroyEnable = false;
	//強制でアニメーションのチェックをするか
	public bool m_AnimationCheckEnable = false;
	
	/// <summary>
	/// Filled by the Anims getter on first use. ResetAnimation clears it so the next access scans
	/// the children again.
	/// </summary>
	private UnityEngine.Animation[] m_Anims;

	private bool m_PlayCheckEnable = false;
	private bool m_EndDestroyEnable = false;
	/// <summary>
	/// Kept until the next PlayAnimationExpire call replaces it. Returning true lets the end check
	/// destroy or deactivate the object; returning false leaves the object as it is.
	/// </summary>
	private System.Func<bool> m_PlayEndFunc;
	
	private UnityEngine.Animation m_Animation;
	private bool m_JumpEnable = true;

	public UnityEngine.Animation[] Anims
	{
		get
		{
			if (m_Anims == null)
			{
				m_Anims = this.GetComponentsInChildren<UnityEngine.Animation>();
			}

			return m_Anims;
		}
	}

	public bool JumpEnable
	{
		get { return m_JumpEnable; }
		set { m_JumpEnable = value; }
	}

	public void Awake()
	{
		m_Animation = GetComponent<UnityEngine.Animation>();
	}

	public void Start()
	{
		// Auto-teardown applies only when the object's own Animation plays automatically, since
		// nothing else would arm the check. In that case the object is destroyed rather than
		// deactivated.
		if (m_AutoPlayEndDestroyEnable && m_Animation != null && m_Animation.playAutomatically)
		{
			m_PlayCheckEnable = true;
			m_EndDestroyEnable = true;
		}
	}

	public virtual void Update()
	{
		if (m_PlayCheckEnable)
		{
			if (!this.CheckAnimation())
			{
				bool endDestroy = true;
				// In watch mode the default is to keep the object, unless the callback below says
				// otherwise.
				if (m_AnimationCheckEnable)
				{
					endDestroy = false;
					m_JumpEnable = true;
				}
				
				if(m_PlayEndFunc != null) {
					endDestroy = m_PlayEndFunc();
				}
				
				m_PlayCheckEnable = false;
				
				if(endDestroy) {
					if(m_EndDestroyEnable)
					{
						GameObject.Destroy(gameObject);
					}
					else
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
		else if (m_AnimationCheckEnable)
		{
			if (CheckAnimation())
			{
				m_JumpEnable = true;
				m_PlayCheckEnable = true;
			}
		}
	}

	/// <summary>
	/// アニメーションをリセットする
	/// </summary>
	public void ResetAnimation()
	{
		this.StopAnimation();
		m_Anims = null;
	}

	/// <summary>
	/// 再生する
	/// </summary>
	public void PlayAnimation()
	{
		this.gameObject.SetActive(true);
		// Plain play disarms the end check, so the object is neither destroyed nor hidden when
		// playback ends.
		m_PlayCheckEnable = false;

		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				anim.Play();
			}
		}
	}

	public void PlayAnimation(string animName)
	{
		this.gameObject.SetActive(true);
		m_PlayCheckEnable = false;

		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				anim.Play(animName);
			}
		}
	}

	/// <summary>
	/// 再生し終わったら自動で自拡張を再生終了状態にする
	/// </summary>
	/// <param name="destroyEnable">自拡張を再生終了後に破棄するかどうか</param>
	public void PlayAnimationExpire(bool destroyEnable, System.Func<bool> func = null)
	{
		this.gameObject.SetActive(true);
		m_PlayCheckEnable = true;
		m_EndDestroyEnable = destroyEnable;
		m_PlayEndFunc = func;

		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				anim.Play();
			}
		}
	}

	/// <summary>
	/// 再生し終わったら自動で自拡張を再生終了状態にする
	/// </summary>
	/// <param name="destroyEnable">自拡張を再生終了後に破棄するかどうか</param>
	public void PlayAnimationExpire(string animName, bool destroyEnable, System.Func<bool> func = null)
	{
		this.gameObject.SetActive(true);
		m_PlayCheckEnable = true;
		m_EndDestroyEnable = destroyEnable;
		m_PlayEndFunc = func;

		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				anim.Play(animName);
			}
		}
	}

	/// <summary>
	/// アニメーションを止める
	/// </summary>
	public void StopAnimation()
	{
		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				anim.Stop();
			}
		}
	}

	/// <summary>
	/// 一時停止する
	/// </summary>
	public void PauseAnimation()
	{
		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				foreach(AnimationState state in anim)
				{
					// Speed zero freezes every state in place; SpeedAnimation(1) resumes normal
					// playback.
					state.speed = 0;
				}
			}
		}
	}

	/// <summary>
	/// アニメーションのスピードを変更する
	/// </summary>
	public void SpeedAnimation(float speed)
	{
		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				foreach(AnimationState state in anim)
				{
					state.speed = speed;
				}
			}
		}
	}

	/// <summary>
	/// アニメーションが再生中かどうか
	/// </summary>
	public bool CheckAnimation()
	{
		// An inactive object counts as not playing, which the end check in Update treats as
		// finished.
		if (!this.gameObject.activeInHierarchy)
		{
			return false;
		}

		if (this.Anims != null)
		{
			foreach (UnityEngine.Animation anim in this.Anims)
			{
				if (anim.isPlaying)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 指定した秒数にジャンプする
	/// </summary>
	public virtual void JumpAnimation(float tm)
	{
		// Only the Animation on this object itself is moved, not those on children. It moves only
		// while that Animation is playing and jumping is allowed.
		if (this.m_JumpEnable && m_Animation != null && m_Animation.isPlaying)
		{
			foreach (AnimationState state in m_Animation)
			{
				state.time = tm;
			}
		}
	}
}
