/*
 * Extends the shared sort dialog with a row of attribute filter buttons. SetData builds the
 * attribute button infos once, keeping them in a static array shared by every instance. It then
 * loads the sort type, order and filter values from the given sort state. Deciding writes the
 * values back to that state, saves it and continues with the base handler.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 並べ替えダイアログ
/// </summary>
public class CmnEquipSortDialog : CmnSortDialog
{
	private static CmnFilterButton.FilterButtonInfo[] filterInfoListAttribute = null;
	/// <summary>
	/// Attribute ids 1 to 5; each becomes a button with that attribute's icon and an empty label.
	/// </summary>
	private static int[] filterTypeListAttribute = new int[] { 1, 2, 3, 4, 5 };
	
    /// <summary>
	/// フィルタグループ
    /// </summary>
    [SerializeField]
    [DisplayName("フィルタグループ(属性)")]
	private CmnFilterButtonGroup m_FilterButtonGroupAttribute = null;

	public void SetData(OnButtonClickDelegate _on_button_click, SDSortData.SortState _sort_state)
	{
		this.m_ButtonClickDelegate = _on_button_click;
		this.m_SortState = _sort_state;
		
		if (this.m_FilterButtonGroupAttribute != null)
		{
			if ( CmnEquipSortDialog.filterInfoListAttribute == null )
			{
				CmnEquipSortDialog.filterInfoListAttribute = new CmnFilterButton.FilterButtonInfo[ CmnEquipSortDialog.filterTypeListAttribute.Length ];
				for (int i = 0; i < CmnEquipSortDialog.filterTypeListAttribute.Length; i++)
				{
					int filter_type = CmnEquipSortDialog.filterTypeListAttribute[i];
					string sprite_name = AppUtil.GetAttributeIconSpriteName(filter_type);
					CmnEquipSortDialog.filterInfoListAttribute[i] = new CmnFilterButton.FilterButtonInfo( filter_type, sprite_name, string.Empty );
				}
			}
			this.m_FilterButtonGroupAttribute.SetFilterButtonInfo(CmnEquipSortDialog.filterInfoListAttribute);
		}
	
		this.SetSortType( this.m_SortState.SortType );
		this.SetOrderType( this.m_SortState.SortOrderType );
		if (this.m_FilterButtonGroupAttribute != null)
			this.m_FilterButtonGroupAttribute.SetValues( this.m_SortState.Filter1.Clone() as int[] );
		
		this.SetData();
	} // SetData()
	
	/// 決定ボタン
	public override void OnClickDesideButton()
	{
		// The second filter is always written as a one-element array holding 0.
		this.m_SortState.SetData
		(
			this.GetSortType(), this.GetOrderType(),
			this.m_FilterButtonGroupAttribute.GetValues(),
			new int[1] );

		SaveDataAccessor.Save( typeof(SDSortData) );
		
		base.OnClickDesideButton();
	} // OnClickDesideButton()
} // class CmnEquipSortDialog
