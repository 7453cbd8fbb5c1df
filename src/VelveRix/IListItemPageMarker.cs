using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// ページマーカーが使用するアイテム用のインターフェイスです.
	/// </summary>
	public interface IListItemPageMarker
	{
		/// <summary>
		/// マーカーが生成されました.
		/// </summary>
		/// <param name="index">インデックス番号.</param>
		/// <param name="adapter">アイテムアダプタ.</param>
		void OnCreateMarker(int index, ListItemAdapter adapter);

		/// <summary>
		/// マーカーが有効化されました.
		/// </summary>
		/// <param name="index">インデックス番号.</param>
		/// <param name="adapter">アイテムアダプタ.</param>
		void OnEnableMarker(int index, ListItemAdapter adapter);

		/// <summary>
		/// マーカーが無効化されました.
		/// </summary>
		/// <param name="index">インデックス番号.</param>
		/// <param name="adapter">アイテムアダプタ.</param>
		void OnDisableMarker(int index, ListItemAdapter adapter);
	}
}
