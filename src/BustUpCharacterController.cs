/*
 * On Awake, and only when no LinkPrefab is attached, finds the Animation at m_TargetPath, makes
 * its clip loop, hides it and collects every child UIWidget, inactive ones included. Each Update
 * then shows the animation only while all those widgets are fully opaque. While it is shown, the
 * animation alternates between playing and waiting a random number of seconds between
 * m_AnimIntervalMin and m_AnimIntervalMax before restarting.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// バストアップキャラクター用コントローラ
/// </summary>
public class BustUpCharacterController : DWBehaviour
{
	[SerializeField]
	[Tooltip( "ランダム再生するAnimationがアタッチされているGameObjectをパス指定します" )]
	[DisplayName( "対象GameObjectパス" )]
	string m_TargetPath;
	[SerializeField]
	[DisplayName( "インターバル最小値(秒)" )]
	[BeginGroup( "アニメーション再生間隔" )]
	float m_AnimIntervalMin;
	[SerializeField]
	[DisplayName( "インターバル最大値(秒)" )]
	[EndGroup()]
	float m_AnimIntervalMax;

	bool m_AnimationEnable = false;
	/// <summary>
	/// The setter also switches the Animation component and its GameObject on or off, so turning
	/// this off hides the target object too.
	/// </summary>
	bool Enable{
		get{ return m_AnimationEnable; }
		set{
			m_AnimationEnable = value;
			if( null != m_TargetAnimation ) {
				m_TargetAnimation.enabled = value;
				m_TargetAnimation.gameObject.SetActive( value );
			}
		}
	}
	
	Animation m_TargetAnimation;
	State m_State = State.Playing;
	float m_AnimStartTime;
	UIWidget[] m_CheckWidgets;

	void Awake() {

		if( null == GetComponent<VelveRix.LinkPrefab>() ){
			// @シーンにおいて配置されているオブジェクトはLinkPrefabがアタッチされていない
			if( false == string.IsNullOrEmpty( m_TargetPath ) ) {
				Transform targetTransform = transform.FindPath( m_TargetPath );
				if( targetTransform != null ) {
					m_TargetAnimation = targetTransform.GetComponent<Animation>();
					if( null != m_TargetAnimation ) {
						//ループさせる
						m_TargetAnimation[m_TargetAnimation.clip.name].wrapMode = WrapMode.Loop;
						m_State = State.Playing;
					}
					// Starts hidden, and Update shows it once every widget is opaque.
					Enable = false;
				}
			}
			// 表示/非表示にする対象
			m_CheckWidgets = GetComponentsInChildren<UIWidget>( true );
		}
	}

	private enum State {
		Playing,
		Stop,
	}

	void Update() {
		if( null != m_CheckWidgets ) {
			bool bShow = true;
			foreach( var widget in m_CheckWidgets ) {
				// A single widget whose alpha is not about 1, for example 0.5 during a fade, is
				// enough to hide the animation.
				if( false == Mathf.Approximately( widget.color.a, 1.0f ) ) {
					bShow = false;
					break;
				}
			}
			// The setter runs only when the value changes, so SetActive is not called every frame.
			if( Enable != bShow ) {
				Enable = bShow;
			}
		}

		if( Enable && null != m_TargetAnimation ) {

			if( State.Playing == m_State ) {
				if( false == m_TargetAnimation.isPlaying ) {
					// With a minimum of 2 and a maximum of 5, playback restarts 2 to 5 seconds
					// from now.
					float waitTime = Random.Range( m_AnimIntervalMin, m_AnimIntervalMax );//アニメーション再生開始待ち時間をランダムに取得
					m_AnimStartTime = Time.time + waitTime;
					m_State = State.Stop;
				}
			} else if( State.Stop == m_State && Time.time > m_AnimStartTime ) {
				// Rewind and Sample put the pose on the first frame before Play starts again.
				m_TargetAnimation.Rewind();
				m_TargetAnimation.Sample();
				m_TargetAnimation.Play();
				m_State = State.Playing;
			}

		}
	}
}
