using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// Unknown is 0, so an unset status is never read as Success.
	/// </summary>
	public enum HttpResponseStatus
	{
		/// <summary>
		/// 不明な結果.
		/// </summary>
		Unknown,

		/// <summary>
		/// 通信成功.
		/// </summary>
		Success,

		/// <summary>
		/// 通信タイムアウト.
		/// </summary>
		Timeout,

		/// <summary>
		/// 通信エラー.
		/// </summary>
		Error,

		/// <summary>
		/// キャンセルで中止.
		/// </summary>
		Cancel,
	};
}
