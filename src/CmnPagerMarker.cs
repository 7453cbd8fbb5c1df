/*
 * Marks the current page in a list pager by toggling one object: hidden on creation and when
 * disabled, shown when enabled.
 */
using UnityEngine;

using VelveRix;

public class CmnPagerMarker : DWBehaviour, IListItemPageMarker
{
	[SerializeField]
	[DisplayName("有効時表示オブジェクト")]
	private GameObject m_ObjOn = null;

	//生成
	public void OnCreateMarker(int index, ListItemAdapter adapter)
	{
		m_ObjOn.SafeActive(false);
	}

	//表示
	public void OnEnableMarker(int index, ListItemAdapter adapter)
	{
		m_ObjOn.SafeActive(true);
	}

	//非表示
	public void OnDisableMarker(int index, ListItemAdapter adapter)
	{
		m_ObjOn.SafeActive(false);
	}
}
