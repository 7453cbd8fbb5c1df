using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;
using LoadSceneMode = UnityEngine.SceneManagement.LoadSceneMode;

namespace VelveRix
{
	/// <summary>
	/// シーン管理. A change runs as a coroutine on DWSystem in this order: PreFadeCallback, fade out, PreLoadCallback,
	/// the engine's load, PostLoadCallback, fade in, PostFadeCallback. The scenes come from SceneSetting.
	/// </summary>
	public static class SceneManager
	{
		/// <summary>
		/// Handlers of one step. They run lower priority first, in the order added for equal priorities; a handler
		/// returning IEnumerator runs to its end before the next one starts, and a one-shot handler is dropped when it runs.
		/// </summary>
		public class Callback
		{
			private class Entry
			{
				public Delegate handler;
				public int priority;
				public bool once;
			}

			private readonly List<Entry> m_Entries = new List<Entry>();

			public void Add(Func<SceneEventArgs, IEnumerator> handler, int priority = DelegatePriority.Normal, bool once = true)
			{
				this.AddCore( handler, priority, once );
			}

			public void Add(Action<SceneEventArgs> handler, int priority = DelegatePriority.Normal, bool once = true)
			{
				this.AddCore( handler, priority, once );
			}

			public void Remove(Func<SceneEventArgs, IEnumerator> handler)
			{
				this.m_Entries.RemoveAll( (e) => e.handler.Equals(handler) );
			}

			public void Remove(Action<SceneEventArgs> handler)
			{
				this.m_Entries.RemoveAll( (e) => e.handler.Equals(handler) );
			}

			private void AddCore(Delegate handler, int priority, bool once)
			{
				int index = this.m_Entries.FindIndex( (e) => priority < e.priority );
				Entry entry = new Entry{ handler = handler, priority = priority, once = once };
				if( 0 > index )
				{
					this.m_Entries.Add( entry );
				}
				else
				{
					this.m_Entries.Insert( index, entry );
				}
			}

			internal void Clear()
			{
				this.m_Entries.Clear();
			}

			internal IEnumerator Run(SceneEventArgs args)
			{
				// Handlers added while this runs wait for the next change; removed ones are skipped.
				foreach( Entry entry in this.m_Entries.ToArray() )
				{
					if( !this.m_Entries.Contains(entry) )
					{
						continue;
					}
					if( entry.once )
					{
						this.m_Entries.Remove( entry );
					}
					Action<SceneEventArgs> action = entry.handler as Action<SceneEventArgs>;
					if( null != action )
					{
						action( args );
						continue;
					}
					IEnumerator routine = ((Func<SceneEventArgs, IEnumerator>)entry.handler)( args );
					if( null != routine )
					{
						yield return routine;
					}
				}
			}
		}

		/// <summary>
		/// Priorities for scene change handlers.
		/// </summary>
		public static class YieldPriorityEnum
		{
			public const int CLEAN_UP = DelegatePriority.Low;
		}

		public static readonly Callback PreFadeCallback = new Callback();
		public static readonly Callback PreLoadCallback = new Callback();
		public static readonly Callback PostLoadCallback = new Callback();
		public static readonly Callback PostFadeCallback = new Callback();

		/// <summary>
		/// Raised for a click on the screen while a scene change runs.
		/// </summary>
		public static event Action OnScreenClickInSceneChange;

		/// <summary>
		/// Seconds the curtain takes to close and to open.
		/// </summary>
		private const float CurtainTime = 0.3f;

		private static SceneLoadState.StateType s_State;
		private static Coroutine s_Routine;
		private static Dictionary<int, GameObject> s_Curtains = new Dictionary<int, GameObject>();

		public static SceneBase CurrentScene { get; private set; }
		public static string CurrentSceneName { get; private set; }
		public static string LoadingSceneName { get; private set; }
		public static bool IsLoading
		{
			get
			{
				return SceneLoadState.StateType.None != s_State;
			}
		}

		/// <summary>
		/// シーンの読み込み. curtain is a FadeNames value; additive keeps the scenes already loaded, as a Sub scene of
		/// SceneSetting always does. A request while a change runs is dropped.
		/// </summary>
		public static void Load(string sceneName, int curtain, bool additive, object param)
		{
			if( IsLoading )
			{
				DWDebug.LogWarning( "シーン遷移中のシーン読み込み要求。name={0}", sceneName );
				return;
			}
			SceneSetting.GroupData group = FindGroup( sceneName );
			if( null == group )
			{
				DWDebug.LogError( "シーンが設定されていません。name={0}", sceneName );
				return;
			}
			LoadingSceneName = sceneName;
			s_State = SceneLoadState.StateType.PreFade;
			additive |= SceneSetting.GroupType.Sub == group.type;
			s_Routine = DWSystem.Instance.StartCoroutine( LoadSequence(sceneName, curtain, additive, new SceneEventArgs(sceneName, param)) );
		}

		/// <summary>
		/// 再起動. Stops a running change, drops every registered handler and loads the scene.
		/// </summary>
		public static void Reboot(string sceneName, int curtain, object param)
		{
			if( null != s_Routine )
			{
				DWSystem.Instance.StopCoroutine( s_Routine );
				s_Routine = null;
			}
			foreach( GameObject obj in s_Curtains.Values )
			{
				obj.SafeActive( false );
			}
			s_State = SceneLoadState.StateType.None;
			PreFadeCallback.Clear();
			PreLoadCallback.Clear();
			PostLoadCallback.Clear();
			PostFadeCallback.Clear();
			Load( sceneName, curtain, false, param );
		}

		/// <summary>
		/// アプリケーション終了.
		/// </summary>
		public static void Quit()
		{
			Application.Quit();
		}

		/// <summary>
		/// Called by each scene on Awake. A scene the engine loaded without a change (the first one at launch) still
		/// gets the steps that follow a load.
		/// </summary>
		internal static void OnSceneAwake(SceneBase scene)
		{
			CurrentScene = scene;
			if( !IsLoading )
			{
				CurrentSceneName = UnitySceneManager.GetActiveScene().name;
				s_State = SceneLoadState.StateType.Load;
				s_Routine = DWSystem.Instance.StartCoroutine( FirstSceneSequence(new SceneEventArgs(CurrentSceneName, null)) );
			}
		}

		internal static void CheckScreenClick()
		{
			if( IsLoading && Input.GetMouseButtonDown(0) && null != OnScreenClickInSceneChange )
			{
				OnScreenClickInSceneChange();
			}
		}

		private static IEnumerator LoadSequence(string sceneName, int curtain, bool additive, SceneEventArgs args)
		{
			yield return PreFadeCallback.Run( args );

			s_State = SceneLoadState.StateType.FadeOut;
			GameObject curtainObj = GetCurtain( curtain );
			if( null != curtainObj )
			{
				curtainObj.SetActive( true );
				yield return new WaitForSeconds( CurtainTime );
			}

			s_State = SceneLoadState.StateType.PreLoad;
			yield return PreLoadCallback.Run( args );

			// Set before the load, so the new scene's Awake already sees its own name.
			s_State = SceneLoadState.StateType.Load;
			CurrentSceneName = sceneName;
			UnitySceneManager.LoadScene( sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single );
			yield return null;

			yield return PostLoadSequence( args, curtainObj );
		}

		private static IEnumerator FirstSceneSequence(SceneEventArgs args)
		{
			// Lets every object of the scene finish Awake and register its handlers.
			yield return null;
			yield return PostLoadSequence( args, null );
		}

		private static IEnumerator PostLoadSequence(SceneEventArgs args, GameObject curtainObj)
		{
			s_State = SceneLoadState.StateType.PostLoad;
			yield return PostLoadCallback.Run( args );

			s_State = SceneLoadState.StateType.FadeIn;
			if( null != curtainObj )
			{
				yield return new WaitForSeconds( CurtainTime );
				curtainObj.SetActive( false );
			}

			// The change counts as over for the fade-in handlers, so what they open is not put off to the next change.
			s_State = SceneLoadState.StateType.None;
			s_Routine = null;
			LoadingSceneName = null;
			yield return PostFadeCallback.Run( args );
		}

		private static SceneSetting.GroupData FindGroup(string sceneName)
		{
			foreach( SceneSetting.GroupData group in SceneSetting.Instance.groups )
			{
				if( !group.enable || SceneSetting.GroupType.Parts == group.type )
				{
					continue;
				}
				foreach( SceneSetting.SceneData scene in group.scenes )
				{
					if( scene.name == sceneName )
					{
						return group;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The curtain object for a FadeNames value, made once from the prefab of the same name and kept on DWSystem.
		/// </summary>
		private static GameObject GetCurtain(int curtain)
		{
			if( FadeNames.None == curtain )
			{
				return null;
			}
			GameObject obj;
			if( s_Curtains.TryGetValue(curtain, out obj) && null != obj )
			{
				return obj;
			}
			foreach( FieldInfo field in typeof(FadeNames).GetFields(BindingFlags.Public | BindingFlags.Static) )
			{
				if( field.IsLiteral && curtain.Equals(field.GetRawConstantValue()) )
				{
					GameObject prefab = Resources.Load<GameObject>( "Prefabs/Common/" + field.Name );
					if( null != prefab )
					{
						obj = ObjectManager.Instantiate( prefab, DWSystem.Instance.transform );
						obj.name = field.Name;
						obj.SetActive( false );
						s_Curtains[curtain] = obj;
					}
					return obj;
				}
			}
			DWDebug.LogWarning( "フェードが定義されていません。curtain={0}", curtain );
			return null;
		}
	}
}
