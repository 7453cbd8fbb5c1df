/*
 * Implementers get one callback, OnAwakeLinkPrefab, receiving the LinkPrefab instance.
 */
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// Awake時にリンクプレハブとリンクスクリプトを処理するインターフェースです.
	/// </summary>
	public interface IAwakeLinkPrefabListener
	{
		void OnAwakeLinkPrefab(LinkPrefab linkPrefab);
	}
}
