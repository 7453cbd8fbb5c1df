/// <summary>
/// Tab of the menu's main screen; the global menu passes a tab to the Menu scene as its scene
/// parameter.
/// </summary>
public class MenuMainTabComponent : DWBehaviour
{
	public enum TabType
	{
		NEWS,
		BIG_SUMMON,
		NOBLESS_NEWS,
		PURCHASE,
	}
}
