/*
 * Holds scene definitions sorted into main, sub or parts groups. Each group has an enable flag and
 * a list of scenes with ids, names, descriptions and attached parts. The class declares fields
 * only and has no lookup methods.
 */
using UnityEngine;
using VelveRix;

namespace VelveRix
{
	[Settings("シーン", "使用するシーンを定義します。\n一番上にあるシーンがアプリ起動時に最初に起動するシーンになります。\nシーンはメイン・サブ・パーツという3つのグループタイプに分けられます。\nメインシーンに遷移する場合は前回までのシーンはすべて削除されます。\nメインシーンは新規に読み込まれるためRenderSettingsやNavMeshといったシーンに依存する情報を使用できます。\nサブシーンに遷移する場合は前回のシーンを残します。\nメインシーンを残したままシーンを読み込みたい場合に使用してください。\nパーツシーンは遷移することはできませんが通常のシーンに付属して読み込ませることができます。\nパーツシーンは付属するシーン間で遷移する限り読み込み直されることはありません。\nグループの右にあるチェックを外すことでグループ内のシーンを無効化できます。\nグループヘッダーで右クリックすると移動と削除ができます。\nシーンエリアでクリックするとシーンを開け、シーン名の右にあるコンテキストメニューを押すと移動と削除もできます。", order = -100)]
	public class SceneSetting : DWScriptableObject<SceneSetting>
	{
		[System.Serializable]
		public class SceneData
		{
			public int id;
			public string name = string.Empty;
			public string description = string.Empty;
			public int[] parts = new int[0];
		};
		
		public enum GroupType
		{
			Main,
			Sub,
			Parts,
		};
		
		[System.Serializable]
		public class GroupData
		{
			public GroupType type;
			public string name = string.Empty;
			public bool enable = true;
			public SceneData[] scenes = new SceneData[0];
		};
		
		public bool isMemoryCleanup;
		/// <summary>
		/// Order matters here: the first scene of the first group is the one started at launch, as
		/// the attribute text states.
		/// </summary>
		public GroupData[] groups = new GroupData[0];
	}

}
