/*
 * Drives the particle systems on this GameObject and its children when they sit inside an NGUI
 * hierarchy. ResetData collects the systems and stores each one's start size and speed normalised
 * to the current scale. Update multiplies those stored values by the ratio of this object's world
 * scale to the UI root's scale whenever that ratio changes. Update also watches for the tracked
 * systems to finish, then destroys or hides the object. OnWillRenderObject keeps material render
 * queues a fixed offset above the nearest parent UIPanel. ResetData has to run before Play and the
 * other playback calls, since it is what fills the tracked array.
 */
using UnityEngine;
using VelveRix;

//パーティクルのNGUI用コントローラです。
// 指定できるもの、パーティクルのスケール対応,再生終了後に非表示,再度表示されたら最初から再生するかどうか
// 子要素をぶら下げているか、アタッチされているGameObjectは非表示にしてほしい。

[ExecuteInEditMode]
public class ParticleController : DWBehaviour
{
	[DisplayName("自動再生")]
	public bool m_AutoPlayEnable = true;
	[DisplayName("スケール考慮")]
	public bool m_ScaleEnable = true;
	[DisplayName("再生終わったら非表示")]
	public bool m_EndViewDisable = true;
	[DisplayName("再生終わったら消滅")]
	public bool m_DestoryEnable = false;
	[DisplayName("再表示されたら最初から再生")]
	public bool m_ViewPlayEnable = true;
	[DisplayName("子をチェックする")]
	private bool m_ChildrenEnable = false;

	[DisplayName("Depth変更したいマテリアル")]
	[SerializeField]
	private Material[] m_TargetPanelMaterials;
	[DisplayName("ターゲットからのDepth値")]
	[SerializeField]
	private int m_TargetPanelDepth;

	/// <summary>
	/// Set by Start and OnEnable, and cleared by Update once every tracked system has stopped, so
	/// the end action runs once per playback.
	/// </summary>
	private bool m_PlayCheckEnable = false;		//再生チェック
	private ParticleSystem[] m_ParticleSystems;
	/// <summary>
	/// Every ParticleSystem under this object, inactive ones included; the scaling pass always
	/// walks this full array, while m_ParticleSystems may hold only its first entry.
	/// </summary>
	private ParticleSystem[] m_ScaleParticleSystems;
	private float m_OldScale = 1.0f;

	/// <summary>
	/// Start size and speed for each entry of m_ScaleParticleSystems, matched by index and already
	/// divided by the scale ratio that was in force when ResetData ran.
	/// </summary>
	private ParticleData[] m_ParticleData;

	/// <summary>
	/// Raised while Play toggles the systems' GameObjects; if a system sits on this same object,
	/// SetActive(true) triggers OnEnable, and this flag makes it return instead of calling Play
	/// again.
	/// </summary>
	private bool m_LockPlayEnable;

	private ParticleSystemRenderer m_Renderer;

	public struct ParticleData
	{
		public float scale;
		public float speed;
		public ParticleData(float sc , float sp)
		{
			scale = sc;
			speed = sp;
		}
	}

	public void Awake()
	{
		m_Renderer = GetComponent<ParticleSystemRenderer>();
	}
	// Use this for initialization
	public void Start()
	{
		ResetData();
		m_PlayCheckEnable = true;
		//ここでPlayする設定であれば再生。
		if(m_AutoPlayEnable)
		{
			Play();
		}
	}

	public UIRoot GetUIRoot()
	{
		// Returns the first UIRoot on the Default layer, or null if there is none, in which case
		// scaling uses a ratio of 1.
		foreach(var loopUI in UIRoot.list)
		{
			if(loopUI.gameObject.layer == LayerMask.NameToLayer("Default"))
			{
				return loopUI;
			}
		}
		return null;
	}

	// Update is called once per frame
	public virtual void Update()
	{
		//スケール考慮
		if(m_ScaleEnable && null != m_ParticleSystems)
		{
			// Rebuilds the stored values when they are missing, for example after ResetData
			// returned early on a zero root scale.
			if(null == m_ParticleData)
			{
				//MEMO: スクリプトを停止して、スケール変更のためにデータ読み込み
				ResetData();
			}

			var uiRoot = GetUIRoot();
			float resolutionScale = 1.0f;
			if(null != uiRoot)
			{
				var scale = uiRoot.transform.localScale;
				if(scale.x == 0.0f)
				{
					resolutionScale = 0.0f;
				}
				else {
					var scaleParent = this.transform.lossyScale;
					// Example: a world scale x of 0.004 under a root of 0.002 gives 2.0, so a
					// stored start size of 1 becomes 2.
					resolutionScale = scaleParent.x / uiRoot.transform.localScale.x;
				}
			}
			//親のスケールの取得
			if(m_OldScale != resolutionScale)
			{
				for(int id = 0;id < m_ScaleParticleSystems.Length;id++)
				{
					var loopParticle = m_ScaleParticleSystems[id];
					// Only systems that are still alive are rewritten, but m_OldScale is updated
					// either way, so an idle system is not touched again until the ratio changes.
					if(loopParticle.IsAlive(true))
					{
						if(null != m_ParticleData && m_ParticleData.Length > id)
						{
							loopParticle.startSize = m_ParticleData[id].scale * resolutionScale;
							loopParticle.startSpeed = m_ParticleData[id].speed * resolutionScale;
						}
					}
				}
				m_OldScale = resolutionScale;
			}
		}
		//再生終了のチェック
		if(m_PlayCheckEnable && null != m_ParticleSystems)
		{
			bool isEnd = true;
			foreach(var loopParticle in m_ParticleSystems)
			{
				// A destroyed (null) entry counts as still running, so the end action cannot fire
				// while one is in the array.
				if(null == loopParticle || loopParticle.IsAlive(true))
				{
					isEnd = false;
				}
			}
			if(isEnd)
			{
				// Outside play mode only the flag is cleared; destroying takes precedence over
				// hiding.
				if(Application.isPlaying)
				{
					if(m_DestoryEnable)
					{
						Destroy(this.gameObject);
					}
					else if(m_EndViewDisable)
					{
						this.gameObject.SetActive(false);
					}
				}
				m_PlayCheckEnable = false;
			}
		}
	}
	public void SetChildEnable(bool childrenEnable)
	{
		m_ChildrenEnable = childrenEnable;
		if(childrenEnable)
		{
			// Shares the same array instance, so both fields list every system.
			m_ParticleSystems = m_ScaleParticleSystems;
		}
		else {
			// A one-slot array holding the first system found; if there is none, the slot stays
			// null, and the end check treats that as still running.
			m_ParticleSystems = new ParticleSystem[1];
			if(null != m_ScaleParticleSystems && 0 < m_ScaleParticleSystems.Length)
			{
				m_ParticleSystems[0] = m_ScaleParticleSystems[0];
			}
		}
	}

	public void ResetData()
	{
		m_ScaleParticleSystems = GetComponentsInChildren<ParticleSystem>(true);

		//スケーリングデータのPlay
		var uiRoot = GetUIRoot();
		//parent 1.0f , root 1.0f = 1.0f
		//parent 0.5f , root 1.0f = 0.5f
		//parent 1.0f , root 0.5f = 2.0f
		//ui/parent 逆数を計算して、角度に合わせる
		//1.0 / 1.0 = 1.0
		//1.0 / 0.5 = 2.0
		//0.5 / 1.0 = 0.5
		float resolutionScale = 1.0f;
		m_OldScale = 1.0f;
		if(null != uiRoot)
		{
			var scale = uiRoot.transform.lossyScale;
			if(scale.x == 0.0f)
			{
				// On a zero root scale it returns before storing data or calling SetChildEnable,
				// leaving the playback arrays as they were.
				return;
			}
			var scaleParent = uiRoot.transform.localScale;
			// This is the inverse of Update's ratio: a root of 0.002 over a world scale of 0.004
			// gives 0.5, so a start size of 2 is stored as 1, and Update's ratio of 2 then
			// restores 2 at this scale.
			resolutionScale = scaleParent.x / this.transform.lossyScale.x;
		}
		m_ParticleData = new ParticleData[m_ScaleParticleSystems.Length];
		for(int id = 0; id < m_ScaleParticleSystems.Length ; id++)
		{
			m_ParticleData[id] = new ParticleData( (m_ScaleParticleSystems[id].startSize * resolutionScale) , m_ScaleParticleSystems[id].startSpeed * resolutionScale);
		}
		SetChildEnable(m_ChildrenEnable);
	}

	public void Play()
	{
		m_LockPlayEnable = true;
		if(null != m_ParticleSystems )
		{
			foreach(var loopParticle in m_ParticleSystems)
			{
				if(null == loopParticle)
				{
					continue;
				}
                //Simulate="false"の処理
                loopParticle.gameObject.SetActive(false);
                // Clearing and stopping while inactive drops any live particles, so the Play that
                // follows restarts the effect from its first frame.
                loopParticle.Clear();
				loopParticle.Stop();
                loopParticle.gameObject.SetActive(true);
                
                //Play
                loopParticle.Play();
            }
        }
        m_LockPlayEnable = false;
	}
    public void Stop()
    {
		if(null != m_ParticleSystems )
		{
			foreach(var loopParticle in m_ParticleSystems)
			{
				loopParticle.Stop();
				loopParticle.Clear();
			}
		}
    }

    // Debug機能用
    public void Close()
	{
		if(null != m_ParticleSystems )
		{
			foreach(var loopParticle in m_ParticleSystems)
			{
				loopParticle.Stop();
			}
		}
	}

	public void Pause()
	{
		if(null != m_ParticleSystems )
		{
			foreach(var loopParticle in m_ParticleSystems)
			{
				loopParticle.Pause();
			}
		}
	}
	public void Resume()
	{
		if(null != m_ParticleSystems )
		{
			foreach(var loopParticle in m_ParticleSystems)
			{
				loopParticle.Play();
			}
		}
	}

	private void OnWillRenderObject()
	{
		Material[] materials = null;
		if(null != m_TargetPanelMaterials)
		{
			materials = m_TargetPanelMaterials;
		}
		else if(null != m_Renderer && null != m_Renderer.sharedMaterials)
		{
			// sharedMaterials are the renderer's shared material instances, so the queue change
			// reaches every renderer that uses them.
			materials = m_Renderer.sharedMaterials;
		}
		if(null != materials)
		{
			UIPanel uiPanel = null;
			uiPanel = NGUITools.FindInParents<UIPanel>(transform.parent.gameObject);
        	foreach(var loopMaterial in materials)
			{
	      	  if(null == loopMaterial)
	         	 continue;

			    if(null != uiPanel)
				{
			        int targetRenderQueue = 0;
			        // Example: a panel starting at 3000 with a depth of 2 gives queue 3002; the
			        // material is written only when its value differs.
			        targetRenderQueue = uiPanel.startingRenderQueue + m_TargetPanelDepth;
			        if(loopMaterial.renderQueue != targetRenderQueue)
			        {
	                	loopMaterial.renderQueue = targetRenderQueue;
			        }
			    }
				else {
					DWDebug.LogWarning("Warning. ParticleController : Non UIPanel.");
				}
			}
		}
    }

	public void OnEnable()
	{
		if(m_LockPlayEnable)
		{
			return;
		}
		// When replay-on-show is off, the end check is not re-armed either, so a re-shown effect
		// is not hidden again automatically.
		if(m_ViewPlayEnable)
		{
			m_PlayCheckEnable = true;
			if(m_AutoPlayEnable)
			{
				Play();
			}
		}
	}
}
