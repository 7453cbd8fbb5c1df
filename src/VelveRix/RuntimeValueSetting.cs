/*
 * Holds a table of named, typed runtime variables, split into fixed built-in entries and
 * project-defined entries. It answers lookups by id or by name through the shared settings
 * instance. Lookups search the built-in list first and fall back to the project list only when no
 * built-in entry matches.
 */
using UnityEngine;
using VelveRix;
using System.Collections.Generic;
using System.Linq;

namespace VelveRix
{
	[Settings("RuntimeValue", "インスペクターから設定や参照が可能な変数です。\n主にシーン間の情報のやり取りや、可変情報をUILabel等で表示したいときに使用します。\n「追加」ボタンより上にある変数はライブラリで定義された変数なので編集することはできません。\n変数を追加したい場合は「追加」ボタンを押してください。\n変数を編集した場合は「書き出し」ボタンを押して書き出されたソースもコミットしてください。\n変数名を右クリックで移動と削除ができます。\nエディタ再生中はRuntimeValueViewerで変数の状態を確認できます。", order = -100)]
	public class RuntimeValueSetting : DWScriptableObject<RuntimeValueSetting>
	{
		[System.Serializable]
		public class ValueData
		{
			public int id;
			public string name = string.Empty;
			public ValueType type;
			public string description = string.Empty;
			public string[] enumList = new string[0];
			
			public ValueData() {}
			/// <summary>
			/// Leaving enumList out sets it to null rather than the empty array the field starts
			/// with; the Version entry is built this way.
			/// </summary>
			public ValueData(int id, string name, ValueType type, string description, string[] enumList = null)
			{
				this.id = id;
				this.name = name;
				this.type = type;
				this.description = description;
				this.enumList = enumList;
			}
		};
		
		public enum ValueType
		{
			Int,
			Float,
			String,
			Bool,
			Enum,
			Object,
		};
		
		[HideInInspector] public ValueData[] builtInValues =
		{
			new ValueData(-1,  "Device",  ValueType.Enum,  "実行中のプラットフォームです。", new string[]{"PC", "ANDROID", "IOS"}),
			new ValueData(-2,  "Version",    ValueType.Int,  "アプリバージョンの各要素が3桁毎に設定された値です。\nバージョンが「1.2.3」の場合は「1002003」になります。"),
		};
		
		public ValueData[] values = new ValueData[0];
		
		public static ValueData Find(int id)
		{
			// Count() on this first result decides whether to fall back to the project list. If
			// several entries share an id, FirstOrDefault returns the earliest one.
			var result = DWScriptableObject<RuntimeValueSetting>.Instance.builtInValues.Where((data) => data.id == id);
			if(result.Count() == 0) {
				result = DWScriptableObject<RuntimeValueSetting>.Instance.values.Where((data) => data.id == id);
			}
			return result.FirstOrDefault();
		}

		public static ValueData Find(string name)
		{
			var result = DWScriptableObject<RuntimeValueSetting>.Instance.builtInValues.Where((data) => data.name == name);
			if(result.Count() == 0) {
				result = DWScriptableObject<RuntimeValueSetting>.Instance.values.Where((data) => data.name == name);
			}
			return result.FirstOrDefault();
		}
		
		public static bool Contains(string name)
		{
			return Find(name) != null;
		}

		public static int Convert(string name)
		{
			var data = Find(name);
			if(data != null) return data.id;
			// A missing name gives 0, which no built-in id uses; a missing id gives null.
			return 0;
		}

		public static string Convert(int id)
		{
			var data = Find(id);
			if(data != null) return data.name;
			return null;
		}
		
		public static int[] GetTypeKeys(params ValueType[] types)
		{
			var keys = new List<int>();
			
			foreach(var data in DWScriptableObject<RuntimeValueSetting>.Instance.values) {
				// Only project-defined values are listed, so built-in entries are never included.
				// Passing no types returns every project id.
				if(types.Length == 0 || types.Contains(data.type)) {
					keys.Add(data.id);
				}
			}
			
			return keys.ToArray();
		}
		
	}
}
