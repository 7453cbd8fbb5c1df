/*
 * Plays the countdown Animation on this object and runs the stored callback once when it finishes.
 * LateUpdate polls isPlaying each frame. Without an Animation, the callback runs at once and the
 * object is hidden.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattlePauseReturnCountController : DWBehaviour
{
	//------------------------------
	// 変数
	//------------------------------

	// コールバック関数
	private System.Action m_Func = null;
	
	// Animationコンポーネント
	private Animation m_Anim;
	
	//------------------------------
	// Unity関数
	//------------------------------

	public void SetData (System.Action func)
	{
		m_Func = func;
				
		m_Anim = gameObject.GetComponent<Animation>();
				
		if( m_Anim != null ){
			gameObject.SafeActive(true);
			m_Anim.Stop();
			m_Anim.Play();
		}else {
			if( m_Func != null ){
				m_Func();
				m_Func = null;
			}
			
			gameObject.SafeActive(false); 
		}
	}

	public void LateUpdate(){
		if (m_Anim != null)
		{
			if(!m_Anim.isPlaying){
				if(m_Func != null) {
					m_Func();
					// Clearing the callback makes it fire only once, even though LateUpdate keeps
					// polling.
					m_Func = null;
				}
				gameObject.SafeActive(false); 
			}
		}
	}
}
