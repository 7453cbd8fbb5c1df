// Stand-in for the Unity engine (UnityEngine): Resources over files beside the build, text assets, serialized data from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes => m_Bytes;
		public string text
		{
			get
			{
				var b = m_Bytes;
				return b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? Encoding.UTF8.GetString(b, 3, b.Length - 3) : Encoding.UTF8.GetString(b);
			}
		}
		public override string ToString() => text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
		/// <summary>The folder assets load from: Resources beside the build.</summary>
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (s_Cache.TryGetValue((path, type), out var hit) && hit) return hit;
			var obj = LoadNew(path, type);
			if (obj != null) s_Cache[(path, type)] = obj;
			return obj;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var req = new ResourceRequest();
			// The load runs as an action queued on EngineLoop.s_FrameStart, and the request is
			// marked done only when that action runs.
			EngineLoop.s_FrameStart.Add(() => { req.asset = Load(path, type); req.m_Done = true; });
			return req;
		}

		/// <summary>
		/// Frees nothing here and is done at once. Unity unloads the assets that are no longer
		/// referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };

		static string FindFile(string path)
		{
			var full = Path.Combine(RootPath, path.Replace('\\', '/'));
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var name = Path.GetFileName(full);
			return Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
		}

		static Object LoadNew(string path, Type type)
		{
			string file = FindFile(path), name = Path.GetFileName(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (file == null || type.IsAbstract) return null;
				var so = (ScriptableObject)Activator.CreateInstance(type, true);
				so.m_Name = name;
				JsonFill.Fill(so, JsonDocument.Parse(File.ReadAllBytes(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }).RootElement);
				so.Init();
				return so;
			}
			if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
				return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { m_Name = name };
			// No file is read for these types. A fresh object is built, named after the path's
			// last part, with the MonoBehaviour type EngineLoop.FindType gives for that name, if
			// any. So a path with no asset still yields an object, and it is cached. Unity instead
			// loads the saved prefab, or returns null.
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, true);
				var mb = EngineLoop.FindType(name, typeof(MonoBehaviour));
				if (mb != null && !mb.IsAbstract && !mb.ContainsGenericParameters) go.AddComponent(mb);
				if (typeof(Component).IsAssignableFrom(type))
					return go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
				return go;
			}
			// Any other type with a parameterless constructor gets a blank instance, even when no
			// file exists. Unity returns null for a missing asset.
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			var placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.m_Name = name;
			return placeholder;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>Fills an object's serialized fields (public or [SerializeField]) from JSON, as the engine does from a serialized asset.</summary>
	static class JsonFill
	{
		public static void Fill(object target, JsonElement json)
		{
			if (json.ValueKind != JsonValueKind.Object) return;
			for (var t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					if (json.TryGetProperty(f.Name, out var v)) f.SetValue(target, Convert(v, f.FieldType, f.GetValue(target)));
				}
			}
			(target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
		}

		public static object Convert(JsonElement v, Type type, object existing = null)
		{
			if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
			if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetInt32() != 0);
			if (type.IsPrimitive || type == typeof(decimal))
				return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type))
				return v.ValueKind == JsonValueKind.String ? Resources.Load(v.GetString(), type) : null;
			if (type.IsArray)
			{
				var et = type.GetElementType();
				var items = v.EnumerateArray().Select(e => Convert(e, et)).ToArray();
				var arr = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0]));
				return list;
			}
			if (type.IsAbstract || type.IsInterface || v.ValueKind != JsonValueKind.Object) return existing;
			var obj = existing ?? Activator.CreateInstance(type, true);
			Fill(obj, v);
			return obj;
		}
	}
}
