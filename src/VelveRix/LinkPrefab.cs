using System;
using System.Reflection;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// プレハブのリンク. Stands in a hierarchy for a prefab made under it: referenced directly or loaded by path. On
	/// Awake it registers with the nearest IAwakeLinkPrefabListener above it, which then decides when to Create; with
	/// no listener, or inside a prefab another link made, it creates at once. Each made prefab is passed to the method named by m_CallbackName on the
	/// nearest component above that has it, with (this, created).
	/// </summary>
	public class LinkPrefab : MonoBehaviour
	{
		[SerializeField]
		[DisplayName("リンク方法")]
		protected LinkType m_LinkType = LinkType.Reference;

		[SerializeField]
		[DisplayName("プレハブ")]
		protected GameObject m_PrefabObj;

		[SerializeField]
		[DisplayName("プレハブパス")]
		protected string m_PrefabPath = string.Empty;

		[SerializeField]
		[DisplayName("番号")]
		protected int m_Number;

		[SerializeField]
		[DisplayName("生成時コールバック")]
		protected string m_CallbackName = string.Empty;

		protected bool m_Loading;
		protected GameObject m_CreatedPrefab;
		private Action<LinkPrefab, GameObject> m_CreateCallback;

		/// <summary>
		/// The prefab's name: the referenced object's, or the last part of the path.
		/// </summary>
		public string PrefabName
		{
			get
			{
				if( LinkType.Load == this.m_LinkType )
				{
					return System.IO.Path.GetFileName( this.m_PrefabPath );
				}
				return (null != this.m_PrefabObj) ? this.m_PrefabObj.name : string.Empty;
			}
		}

		public int Number
		{
			get
			{
				return this.m_Number;
			}
		}

		/// <summary>
		/// True while loading and once made.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				return this.m_Loading || null != this.m_CreatedPrefab;
			}
		}

		protected virtual void Awake()
		{
			// A link inside a prefab that another link made is the made prefab's own part: it creates at once.
			IAwakeLinkPrefabListener listener = null;
			for( Transform t = this.transform.parent; null != t && null == listener && null == t.GetComponent<LinkPrefab>(); t = t.parent )
			{
				foreach( MonoBehaviour mb in t.GetComponents<MonoBehaviour>() )
				{
					listener = mb as IAwakeLinkPrefabListener;
					if( null != listener )
					{
						break;
					}
				}
			}
			if( null != listener )
			{
				listener.OnAwakeLinkPrefab( this );
			}
			else
			{
				this.Create();
			}
		}

		public void Create()
		{
			this.Create( null );
		}

		/// <summary>
		/// Makes a new instance of the prefab under this object; callback gets it once made.
		/// </summary>
		public void Create(Action<LinkPrefab, GameObject> callback)
		{
			this.m_CreateCallback = callback;
			if( LinkType.Load == this.m_LinkType )
			{
				if( string.IsNullOrEmpty(this.m_PrefabPath) )
				{
					return;
				}
				this.m_Loading = true;
				DWResources.Load<GameObject>( this.m_PrefabPath, (path, prefab) => this.CreateCore(prefab) );
			}
			else if( null != this.m_PrefabObj )
			{
				this.CreateCore( this.m_PrefabObj );
			}
		}

		protected void CreateCore(GameObject prefab)
		{
			this.m_Loading = false;
			if( null == prefab )
			{
				DWDebug.LogWarning( "リンクするプレハブがありません。name={0}", this.name );
				return;
			}
			GameObject created = ObjectManager.Instantiate( prefab, this.transform );
			created.name = prefab.name;
			this.m_CreatedPrefab = created;

			this.InvokeCallback( created );
			Action<LinkPrefab, GameObject> callback = this.m_CreateCallback;
			this.m_CreateCallback = null;
			if( null != callback )
			{
				callback( this, created );
			}
		}

		private void InvokeCallback(GameObject created)
		{
			if( string.IsNullOrEmpty(this.m_CallbackName) )
			{
				return;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			Type[] argTypes = { typeof(LinkPrefab), typeof(GameObject) };
			for( Transform t = this.transform.parent; null != t; t = t.parent )
			{
				foreach( MonoBehaviour mb in t.GetComponents<MonoBehaviour>() )
				{
					for( Type type = mb.GetType(); null != type && typeof(MonoBehaviour) != type; type = type.BaseType )
					{
						MethodInfo method = type.GetMethod( this.m_CallbackName, flags, null, argTypes, null );
						if( null != method )
						{
							method.Invoke( mb, new object[]{ this, created } );
							return;
						}
					}
				}
			}
			DWDebug.LogWarning( "コールバックが見つかりません。name={0}", this.m_CallbackName );
		}
	}
}
