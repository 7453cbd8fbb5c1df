using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// UI制御用インターフェース
	/// </summary>
	public interface IMenuControl
	{
		/// <summary>
		/// 開かれているかどうか.
		/// </summary>
		/// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
		bool IsOpen { get ; }

		/// <summary>
		/// 開きます.
		/// </summary>
		void Open();

		/// <summary>
		/// 閉じます.
		/// </summary>
		void Close();
	}
}
