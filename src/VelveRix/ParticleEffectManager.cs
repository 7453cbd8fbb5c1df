using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// パーティクルエフェクト管理. Makes effects from prefabs (by name from m_EffectPath, each loaded once), pauses and
	/// resumes them together, and destroys each one once its particles have died out.
	/// </summary>
	public class ParticleEffectManager : MonoBehaviour
	{
		/// <summary>
		/// エフェクト. Alive while one of its particle systems still plays.
		/// </summary>
		public class EffectData
		{
			private GameObject m_Object;
			private ParticleSystem[] m_Particles;

			internal EffectData(GameObject obj)
			{
				this.m_Object = obj;
				this.m_Particles = obj.GetComponentsInChildren<ParticleSystem>( true );
			}

			public bool isAlive
			{
				get
				{
					if( null == this.m_Object )
					{
						return false;
					}
					foreach( ParticleSystem particle in this.m_Particles )
					{
						if( null != particle && particle.IsAlive() )
						{
							return true;
						}
					}
					return false;
				}
			}

			/// <summary>
			/// Stops emitting; the object goes once the particles have died out.
			/// </summary>
			public void Stop()
			{
				foreach( ParticleSystem particle in this.m_Particles )
				{
					if( null != particle )
					{
						particle.Stop();
					}
				}
			}

			/// <summary>
			/// すぐに消す.
			/// </summary>
			public void StopImmediate()
			{
				Destroy( this.m_Object );
			}

			internal void SetPause(bool pause)
			{
				foreach( ParticleSystem particle in this.m_Particles )
				{
					if( null == particle )
					{
						continue;
					}
					if( pause )
					{
						particle.Pause();
					}
					else
					{
						particle.Play();
					}
				}
			}
		}

		[SerializeField]
		[DisplayName("エフェクトのパス")]
		private string m_EffectPath = "Prefabs/Battle/Effect/";

		private List<EffectData> m_Effects = new List<EffectData>();
		private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
		private bool m_Paused;

		public void CreateEffect(string effectName, Transform parent, Vector3 position)
		{
			this.CreateEffect( effectName, parent, position, Quaternion.identity );
		}

		/// <summary>
		/// Makes the named effect; callback gets it once made (the prefab may have to load first).
		/// </summary>
		public void CreateEffect(string effectName, Transform parent, Vector3 position, Quaternion rotation, Action<EffectData> callback = null, int depth = 0, int layer = -1)
		{
			GameObject prefab;
			if( this.m_Prefabs.TryGetValue(effectName, out prefab) )
			{
				this.NotifyEffect( this.CreateEffect(prefab, parent, position, rotation, depth, layer), callback );
				return;
			}
			DWResources.Load<GameObject>( this.m_EffectPath + effectName, (path, loaded) =>
			{
				if( null == loaded )
				{
					DWDebug.LogWarning( "エフェクトがありません。path={0}", path );
					return;
				}
				this.m_Prefabs[effectName] = loaded;
				this.NotifyEffect( this.CreateEffect(loaded, parent, position, rotation, depth, layer), callback );
			} );
		}

		/// <summary>
		/// Makes an effect from the prefab under parent; depth raises the render queue of its materials and a layer
		/// of 0 or more is set on the whole effect.
		/// </summary>
		public EffectData CreateEffect(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation, int depth, int layer)
		{
			if( null == prefab )
			{
				return null;
			}
			GameObject obj = ObjectManager.Instantiate( prefab, parent );
			obj.transform.localPosition = position;
			obj.transform.localRotation = rotation;
			if( 0 <= layer )
			{
				obj.SetLayer( layer );
			}
			if( 0 != depth )
			{
				foreach( Renderer renderer in obj.GetComponentsInChildren<Renderer>(true) )
				{
					renderer.material.renderQueue += depth;
				}
			}
			EffectData effect = new EffectData( obj );
			if( this.m_Paused )
			{
				effect.SetPause( true );
			}
			this.m_Effects.Add( effect );
			return effect;
		}

		public void PauseEffect()
		{
			this.m_Paused = true;
			foreach( EffectData effect in this.m_Effects )
			{
				effect.SetPause( true );
			}
		}

		public void ResumeEffect()
		{
			this.m_Paused = false;
			foreach( EffectData effect in this.m_Effects )
			{
				effect.SetPause( false );
			}
		}

		private void NotifyEffect(EffectData effect, Action<EffectData> callback)
		{
			if( null != callback )
			{
				callback( effect );
			}
		}

		protected virtual void Update()
		{
			if( this.m_Paused )
			{
				return;
			}
			foreach( EffectData effect in this.m_Effects.ToArray() )
			{
				if( !effect.isAlive )
				{
					effect.StopImmediate();
					this.m_Effects.Remove( effect );
				}
			}
		}
	}
}
