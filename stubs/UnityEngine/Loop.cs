// Stand-in for the Unity engine (UnityEngine): the frame loop, time and coroutines.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	/// <summary>Runs the engine's frames: what the Unity player does each frame, called by the player stand-in and tests.</summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
		static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
		internal static readonly List<Action> s_FrameStart = new List<Action>();
		static int s_Background;

		/// <summary>Game seconds a frame lasts (before Time.timeScale).</summary>
		public static float FrameDeltaTime = 1f / 30f;

		/// <summary>Queues an action (from any thread) to run at the start of the next frame.</summary>
		public static void Post(Action action) => s_Posted.Enqueue(action);

		/// <summary>Marks work running on another thread (e.g. a web request) so RunUntil paces frames until it ends.</summary>
		public static void BeginBackgroundWork() => Interlocked.Increment(ref s_Background);
		public static void EndBackgroundWork() => Interlocked.Decrement(ref s_Background);

		public static void Step()
		{
			while (s_Posted.TryDequeue(out var a)) Guard(a);
			foreach (var a in s_FrameStart.ToArray()) { s_FrameStart.Remove(a); Guard(a); }
			Time.Advance(FrameDeltaTime);
			var now = s_Destroys.Where(d => d.time > 0 && d.time <= Time.time).ToArray();
			foreach (var d in now) { s_Destroys.Remove(d); s_Destroys.Add((d.obj, 0)); }

			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Started && !mb.m_Destroyed && mb.m_OnEnabled) mb.RunStart();
			Each(0);
			Each(1);
			foreach (var inv in s_Invokes.Where(i => i.time <= Time.time).ToArray())
			{
				s_Invokes.Remove(inv);
				if (Object.Alive(inv.owner)) inv.owner.CallMessage(inv.method);
			}
			RunCoroutines(false);
			Each(2);
			RunCoroutines(true);
			foreach (var d in s_Destroys.Where(d => d.time <= 0).ToArray()) { s_Destroys.Remove(d); DestroyNow(d.obj); }
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		/// <summary>Runs frames until done() is true (checked before each frame); false if maxFrames ran out first.</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Step();
				if (s_Background > 0) Thread.Sleep(1);
			}
			return done();
		}

		/// <summary>Destroys every object and clears the engine's state (for tests).</summary>
		public static void Reset()
		{
			foreach (var go in s_Objects.Where(g => g.transform.m_Parent == null).ToArray()) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_FrameStart.Clear();
			while (s_Posted.TryDequeue(out _)) { }
			Time.Reset();
			Resources.s_Cache.Clear();
			SceneManagement.SceneManager.Reset();
			Application.QuitRequested = false;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		/// <summary>A loaded class by simple name that derives from baseType (null if none).</summary>
		internal static Type FindType(string name, Type baseType)
		{
			lock (s_Types)
			{
				if (s_Types.TryGetValue(name, out var t) && t != null) return baseType.IsAssignableFrom(t) ? t : null;
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.IsDynamic) continue;
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
					t = types.FirstOrDefault(x => x.Name == name && baseType.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters);
					if (t != null) break;
				}
				return s_Types[name] = t;
			}
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Each(int phase)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) mb.Run(phase);
		}

		internal static void SyncTree(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) mb.Sync(active);
			foreach (var t in go.transform.m_Children.ToArray()) SyncTree(t.gameObject);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (!s_Destroys.Any(d => ReferenceEquals(d.obj, obj))) s_Destroys.Add((obj, t > 0 ? Time.time + t : 0));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Gather(go, all);
				foreach (var g in all)
					foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray()) Finish(mb);
				foreach (var g in all)
				{
					g.m_Destroyed = true;
					foreach (var c in g.m_Components) c.m_Destroyed = true;
					s_Objects.Remove(g);
				}
				go.transform.m_Parent?.m_Children.Remove(go.transform);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) Finish(mb);
				c.m_Destroyed = true;
				c.m_GameObject?.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void Gather(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (var t in go.transform.m_Children) Gather(t.gameObject, all);
		}

		static void Finish(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			if (mb.m_OnEnabled) { mb.m_OnEnabled = false; mb.Call("OnDisable"); }
			StopCoroutines(mb, null);
			s_Invokes.RemoveAll(i => i.owner == mb);
			if (mb.m_Awoken) mb.Call("OnDestroy");
			mb.m_Destroyed = true;
			s_Behaviours.Remove(mb);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Root = routine, m_Method = method };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var c in s_Coroutines)
				if (c.m_Owner == (object)owner && (match == null || match(c))) c.m_Done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done || (c.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && c.m_Frame >= Time.frameCount) continue;
				bool ready = c.m_Wait switch
				{
					WaitForSeconds w => Time.time >= c.m_Until,
					Coroutine other => other.m_Done,
					AsyncOperation op => op.isDone,
					CustomYieldInstruction y => !y.keepWaiting,
					_ => true,
				};
				if (ready) Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				var top = c.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
				if (c.m_Done) return;
				if (!more)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) c.m_Done = true;
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = cur;
				c.m_Frame = Time.frameCount;
				if (cur is WaitForSeconds ws) c.m_Until = Time.time + ws.m_Seconds;
				return;
			}
		}
	}

	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// fixedTime simply returns time here, whereas Unity's Time.fixedTime reports when the
		/// latest fixed-timestep update started, so in Unity it can lag behind time between fixed
		/// steps.
		/// </summary>
		public static float fixedTime => time;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// This counts from when this class's static Stopwatch is created, which need not be when
		/// the program started, whereas Unity measures real time since the game started.
		/// </summary>
		public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_Method;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => m_Predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : m_Progress;
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
