using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace VelveRix
{
	/// <summary>
	/// Text sheets: a sheet is a JSON object of text id to format string ({0}, {1} ... for the
	/// arguments), loaded from a TextAsset under a sheet name.
	/// </summary>
	public static class TextData
	{
		public const string DefaultAssetName = "Default";

		private static Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// Loads the sheet at path under the name sheet; the load is done when this returns, the
		/// result is there to be yielded on.
		/// </summary>
		public static IEnumerator Load(string path, string sheet)
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			if (null == asset)
			{
				DWDebug.LogWarning("text sheet not found. path=" + path);
			}
			else
			{
				sheets[sheet] = JsonMapper.ToObject<Dictionary<string, string>>(asset.text);
			}
			return Loaded();
		}

		private static IEnumerator Loaded()
		{
			yield break;
		}

		public static void Unload(string sheet)
		{
			sheets.Remove(sheet);
		}

		/// <summary>
		/// The text of id from the loaded sheets, the default sheet first.
		/// </summary>
		public static string GetText(int id, params object[] args)
		{
			string text = null;
			Dictionary<string, string> sheet;
			if (!sheets.TryGetValue(DefaultAssetName, out sheet) || !sheet.TryGetValue(id.ToString(), out text))
			{
				foreach (Dictionary<string, string> other in sheets.Values)
				{
					if (other.TryGetValue(id.ToString(), out text))
					{
						break;
					}
				}
			}
			return Format(id, text, args);
		}

		/// <summary>
		/// The text of id from the named sheet. A string that names no loaded sheet is the first
		/// argument of GetText(id, args) (the two calls look alike).
		/// </summary>
		public static string GetText(int id, string sheetName, params object[] args)
		{
			Dictionary<string, string> sheet;
			if (null == sheetName || !sheets.TryGetValue(sheetName, out sheet))
			{
				object[] all = new object[args.Length + 1];
				all[0] = sheetName;
				args.CopyTo(all, 1);
				return GetText(id, all);
			}
			string text;
			sheet.TryGetValue(id.ToString(), out text);
			return Format(id, text, args);
		}

		/// <summary>
		/// An unknown id gives the id and the arguments, so there is always something to show.
		/// </summary>
		private static string Format(int id, string text, object[] args)
		{
			if (null == text)
			{
				return 0 < args.Length ? id + " " + string.Join(" ", args) : id.ToString();
			}
			return 0 < args.Length ? string.Format(text, args) : text;
		}
	}
}
