// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, the transform tree and MonoBehaviour's lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal string m_Name = "";
		internal bool m_Destroyed;
		internal int m_Id = System.Threading.Interlocked.Increment(ref s_NextId);

		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public override int GetHashCode() => m_Id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
		/// <summary>
		/// The allowDestroyingAssets flag is ignored here. Unity refuses to destroy an asset unless
		/// it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the object's tree, whatever object is passed. Unity accepts only a
			// root object and warns otherwise.
			if (go != null) go.transform.root.gameObject.m_Keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in EngineLoop.s_Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.m_Components) if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);
		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Clone(original, parent, worldPositionStays, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);

		static Object Clone(Object original, Transform parent, bool stays, Vector3? pos, Quaternion? rot)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// Objects that are neither game objects nor components get a shallow memberwise
				// copy here. Reference fields are shared with the original. Unity copies the
				// serialized data into a new object.
				var copy = (Object)original.MemberwiseClone();
				copy.m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(srcGo, map);
			foreach (var pair in map) if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			root.m_Name = srcGo.m_Name + "(Clone)";
			var t = root.transform;
			if (parent != null) t.SetParent(parent, false);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			else if (stays && parent != null) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			EngineLoop.SyncTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_Name) { m_Active = src.m_Active, m_Layer = src.m_Layer, m_Tag = src.m_Tag };
			map[src] = go;
			var st = src.transform;
			var t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				if (nc is Behaviour b) b.m_Enabled = ((Behaviour)c).m_Enabled;
				go.m_Components.Add(nc);
				if (nc is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
				map[c] = nc;
			}
			foreach (var child in st.m_Children.ToArray())
			{
				var cg = CloneTree(child.gameObject, map);
				cg.transform.m_Parent = t;
				t.m_Children.Add(cg.transform);
			}
			return go;
		}

		static readonly Type[] s_EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); Array.IndexOf(s_EngineBases, t) < 0; t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || depth > 8) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array arr)
			{
				var na = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map, depth + 1), i);
				return na;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
			{
				var copy = s_MemberwiseClone.Invoke(v, null);
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.FieldType.IsPrimitive) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_Keep, m_Asset;
		internal int m_Layer;
		internal string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			m_Name = name;
			m_Asset = asset;
			m_Components.Add(new Transform { m_GameObject = this });
			if (!asset) EngineLoop.s_Objects.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)m_Components[0];
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && !m_Asset && !m_Destroyed && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);
		public int layer { get => m_Layer; set => m_Layer = value; }
		public string tag { get => m_Tag; set => m_Tag = value; }
		public bool CompareTag(string tag) => m_Tag == tag;

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool before = activeInHierarchy;
			m_Active = value;
			if (before != activeInHierarchy) EngineLoop.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb && !m_Asset)
			{
				EngineLoop.s_Behaviours.Add(mb);
				if (activeInHierarchy) mb.Sync(true);
			}
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (var t in go.transform.m_Children) Collect(t.gameObject, inactive, list);
		}
		public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (var t = transform; t != null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		/// <summary>
		/// Calls the method on every MonoBehaviour up the parent chain, whether active or not. It
		/// stays silent when none has the method. Unity skips inactive objects and, by default,
		/// logs an error when no receiver is found.
		/// </summary>
		public void SendMessageUpwards(string methodName)
		{
			for (var t = transform; t != null; t = t.m_Parent)
				foreach (var c in t.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
					c.CallMessage(methodName);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var path = name.TrimStart('/');
				int i = path.IndexOf('/');
				string first = i < 0 ? path : path.Substring(0, i);
				foreach (var go in EngineLoop.s_Objects.ToArray())
				{
					if (go.transform.m_Parent != null || go.m_Name != first || !go.activeInHierarchy) continue;
					var t = i < 0 ? go.transform : go.transform.Find(path.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineLoop.s_Objects.FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessageUpwards(string methodName) => m_GameObject.SendMessageUpwards(methodName);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && m_GameObject != null) mb.Sync(m_GameObject.activeInHierarchy);
			}
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started;
		Action m_Update, m_LateUpdate, m_FixedUpdate;
		bool m_Bound;

		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo FindMethod(Type type, string name, int args = 0)
		{
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue((type, name + args), out var m)) return m;
				for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
				return s_Methods[(type, name + args)] = m;
			}
		}

		internal object Call(string name)
		{
			var m = FindMethod(GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal void CallMessage(string name)
		{
			if (FindMethod(GetType(), name) != null) Call(name);
			else if (FindMethod(GetType(), name, 1) is MethodInfo m)
			{
				try { m.Invoke(this, new object[] { null }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}

		void Bind()
		{
			m_Bound = true;
			m_Update = Bind("Update");
			m_LateUpdate = Bind("LateUpdate");
			m_FixedUpdate = Bind("FixedUpdate");
		}
		Action Bind(string name)
		{
			var m = FindMethod(GetType(), name);
			return m != null && m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), this) : null;
		}

		internal void Run(int phase)
		{
			if (!m_Bound) Bind();
			var a = phase == 0 ? m_FixedUpdate : phase == 1 ? m_Update : m_LateUpdate;
			if (a == null) return;
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal void Sync(bool goActive)
		{
			if (m_Destroyed) return;
			if (goActive)
			{
				if (!m_Awoken) { m_Awoken = true; Call("Awake"); }
				if (m_Enabled && !m_OnEnabled && !m_Destroyed && m_GameObject.activeInHierarchy) { m_OnEnabled = true; Call("OnEnable"); }
				else if (!m_Enabled && m_OnEnabled) { m_OnEnabled = false; Call("OnDisable"); }
			}
			else
			{
				if (m_OnEnabled) { m_OnEnabled = false; Call("OnDisable"); }
				if (!m_GameObject.activeInHierarchy) EngineLoop.StopCoroutines(this, null);
			}
		}

		internal void RunStart()
		{
			m_Started = true;
			if (Call("Start") is IEnumerator e) StartCoroutine(e);
		}

		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? FindMethod(GetType(), methodName, 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return EngineLoop.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.m_Root == routine);
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
		public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.m_Method == methodName);
		public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, null);

		public void Invoke(string methodName, float time) => EngineLoop.s_Invokes.Add((this, methodName, Time.time + time));

		public static void print(object message) => Debug.Log(message);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Init();
			return so;
		}
		internal void Init()
		{
			foreach (var n in new[] { "Awake", "OnEnable" })
			{
				for (var t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
				{
					var m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m == null) continue;
					try { m.Invoke(this, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					break;
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			var q = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var q = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
			var s = m_LocalScale;
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}

		public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
		public bool IsChildOf(Transform parent)
		{
			for (var t = this; t != null; t = t.m_Parent) if (t == parent) return true;
			return false;
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.m_GameObject.m_Name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent || (p != null && p.IsChildOf(this))) return;
			var go = m_GameObject;
			bool before = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
			}
			if (before != go.activeInHierarchy) EngineLoop.SyncTree(go);
		}
	}
}
