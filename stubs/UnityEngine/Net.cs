// Stand-in for the Unity engine (UnityEngine): WWW over System.Net.Http and files, asset bundles and their cache on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A web (or file://) request that runs on another thread; a coroutine yielding it resumes once it is done.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		float m_Progress;
		AssetBundle m_Bundle;
		string m_CacheFile;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string url { get; }
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, null, false)
		{
			EngineLoop.BeginBackgroundWork();
			Task.Run(() => Fetch(postData, headers));
		}
		WWW(string url, string cacheFile, bool _) { this.url = url; m_CacheFile = cacheFile; }

		/// <summary>Reads a bundle from the cache when that version is there, else fetches it and stores it there.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			var file = Caching.FileFor(url, hash);
			var www = new WWW(url, file, true);
			www.m_Bundle = new AssetBundle { m_Name = Caching.KeyOf(url) };
			EngineLoop.BeginBackgroundWork();
			Task.Run(() => www.Fetch(null, null));
			return www;
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (m_CacheFile != null && File.Exists(m_CacheFile)) m_Bytes = await File.ReadAllBytesAsync(m_CacheFile);
				else if (!url.Contains("://") || url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					var path = url.Contains("://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
					if (File.Exists(path)) m_Bytes = await File.ReadAllBytesAsync(path);
					else m_Error = "Couldn't open file " + path;
				}
				else
				{
					using var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null)
						foreach (var h in headers)
						{
							if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
							{
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using var res = await s_Http.SendAsync(req);
					m_Bytes = await res.Content.ReadAsByteArrayAsync();
					m_Headers["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers.Concat(res.Content.Headers)) m_Headers[h.Key] = string.Join(", ", h.Value);
					if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
				if (m_Error == null && m_CacheFile != null && !File.Exists(m_CacheFile))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
					await File.WriteAllBytesAsync(m_CacheFile, m_Bytes);
				}
				if (m_Error == null && m_Bundle != null) m_Bundle.m_Bytes = m_Bytes;
			}
			catch (Exception e) { m_Error = e.GetBaseException().Message; }
			finally
			{
				m_Progress = 1f;
				// As in the engine, a request is seen done from the next frame on, never inside the call that made it.
				EngineLoop.Post(() => m_Done = true);
				EngineLoop.EndBackgroundWork();
			}
		}

		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : m_Progress;
		public string error => m_Done ? m_Error : null;
		public byte[] bytes => m_Done && m_Bytes != null ? m_Bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Dictionary<string, string> responseHeaders => m_Done ? m_Headers : new Dictionary<string, string>();
		public AssetBundle assetBundle => m_Done && m_Error == null ? m_Bundle : null;
		public override bool keepWaiting => !m_Done;
		/// <summary>
		/// Does nothing here, unlike Unity, where disposing aborts a request still running and
		/// frees its data.
		/// </summary>
		public void Dispose() { }
	}

	public struct Hash128 : IEquatable<Hash128>
	{
		readonly uint a, b, c, d;
		public Hash128(uint u0, uint u1, uint u2, uint u3) { a = u0; b = u1; c = u2; d = u3; }
		public bool isValid => a != 0 || b != 0 || c != 0 || d != 0;
		public static Hash128 Parse(string hex)
		{
			hex = (hex ?? "").PadRight(32, '0');
			uint P(int i) => Convert.ToUInt32(hex.Substring(i * 8, 8), 16);
			return new Hash128(P(0), P(1), P(2), P(3));
		}
		public override string ToString() => $"{a:x8}{b:x8}{c:x8}{d:x8}";
		public bool Equals(Hash128 o) => a == o.a && b == o.b && c == o.c && d == o.d;
		public override bool Equals(object o) => o is Hash128 h && Equals(h);
		public override int GetHashCode() => HashCode.Combine(a, b, c, d);
		public static bool operator ==(Hash128 x, Hash128 y) => x.Equals(y);
		public static bool operator !=(Hash128 x, Hash128 y) => !x.Equals(y);
	}

	/// <summary>The bundle cache: a folder of the run holding &lt;bundle file name&gt;/&lt;hash&gt;.</summary>
	public static class Caching
	{
		internal static string Root => Path.Combine(Application.DataDir, "BundleCache");
		internal static string KeyOf(string url)
		{
			int q = url.IndexOfAny(new[] { '?', '#' });
			return Path.GetFileName(q < 0 ? url : url.Substring(0, q));
		}
		internal static string FileFor(string url, Hash128 hash) => Path.Combine(Root, KeyOf(url), hash.ToString());
		public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(FileFor(url, hash));
		public static bool CleanCache()
		{
			if (Directory.Exists(Root)) Directory.Delete(Root, true);
			return true;
		}
	}

	/// <summary>A bundle's bytes. Its assets come from Resources by asset name; the manifest from JSON bytes:
	/// {"bundle name": {"hash": "32 hex digits", "dependencies": ["bundle name", ...]}, ...}.</summary>
	public class AssetBundle : Object
	{
		internal byte[] m_Bytes;
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			// Assets come from Resources by name and the manifest from the bytes read as JSON,
			// unlike Unity, which reads both from the bundle's own data.
			var asset = type == typeof(AssetBundleManifest) ? AssetBundleManifest.From(m_Bytes) : Resources.Load(name, type);
			return new AssetBundleRequest { asset = asset, m_Done = true };
		}
		/// <summary>
		/// The flag is ignored and only the bytes are dropped, unlike Unity, where true also
		/// destroys the objects already loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_Bytes = null; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, (Hash128 hash, string[] deps)> m_Bundles = new Dictionary<string, (Hash128, string[])>();

		internal static AssetBundleManifest From(byte[] bytes)
		{
			var m = new AssetBundleManifest { m_Name = "AssetBundleManifest" };
			try
			{
				using var doc = JsonDocument.Parse(bytes ?? new byte[0]);
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					var hash = p.Value.TryGetProperty("hash", out var h) ? Hash128.Parse(h.GetString()) : new Hash128();
					var deps = p.Value.TryGetProperty("dependencies", out var d) ? d.EnumerateArray().Select(x => x.GetString()).ToArray() : new string[0];
					m.m_Bundles[p.Name] = (hash, deps);
				}
			}
			catch (JsonException) { }
			return m;
		}

		public Hash128 GetAssetBundleHash(string name) => m_Bundles.TryGetValue(name, out var b) ? b.hash : new Hash128();
		public string[] GetAllDependencies(string name)
		{
			var all = new List<string>();
			void Add(string n)
			{
				if (!m_Bundles.TryGetValue(n, out var b)) return;
				foreach (var d in b.deps) if (!all.Contains(d)) { all.Add(d); Add(d); }
			}
			Add(name);
			return all.ToArray();
		}
	}
}
