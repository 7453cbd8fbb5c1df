/*
 * Menu dialog that pushes its serialized GlobalMenu configuration each time it is enabled.
 */
using UnityEngine;
using VelveRix;

public class AppMenuBase : AnimationDialog
{
	[SerializeField][DisplayName("Menu設定")]
	protected GlobalMenu.MenuConfig m_MenuConfig;

	protected virtual void OnEnable()
	{
		GlobalMenu.SetMenuConfig(m_MenuConfig);
	}
}
