using UnityEngine;

/// <summary>
/// スクロールビュー whose content bounds are set by the list adapters instead of measured from the widgets.
/// </summary>
public class DWUIScrollView : UIScrollView
{
	private Bounds m_Bounds;

	public Bounds bounds
	{
		get
		{
			return this.m_Bounds;
		}
	}

	public void SetBounds(Bounds bounds)
	{
		this.m_Bounds = bounds;
	}
}
