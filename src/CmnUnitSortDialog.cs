/*
 * Sort dialog for units that adds an attribute filter group to the base sort and order toggles.
 * SetData stores the callback and the sort state, fills the filter buttons with the five attribute
 * types and their icon sprites, selects the toggles and filters from the state, and sets the base
 * labels. On decide, it writes the chosen sort, order and filters back into the state, saves the
 * sort data, and lets the base class report the result and close.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ユニット用ソートダイアログ
/// </summary>
public class CmnUnitSortDialog : CmnSortDialog {

	#region Inspector
	/// <summary> フィルタグループ - 属性 </summary>
	[SerializeField]
	[DisplayName("フィルタグループ(属性)")]
	private CmnFilterButtonGroup m_FilterButtonGroupAttribute;
	#endregion

	/// <summary>
	/// Shared across instances and built by the first SetData call that has a filter group, so the
	/// icon sprite names are looked up only once.
	/// </summary>
	private static CmnFilterButton.FilterButtonInfo[] filterInfoListAttribute = null;
	// 属性フィルタの種別一覧
	private static int[] filterTypeListAttribute = new int[]{
		1,
		2,
		3,
		4,
		5,
	};

	/// <summary>
	/// データのセットアップ
	/// </summary>
	public void SetData(OnButtonClickDelegate _on_button_click, SDSortData.SortState _sort_state)
	{
		m_ButtonClickDelegate = _on_button_click;
		// _sort_state must not be null, because its fields are read below.
		m_SortState = _sort_state;

		// フィルタグループ 属性
		if(m_FilterButtonGroupAttribute != null) {
			// 初回だけスプライト名の取得
			if(filterInfoListAttribute == null) {
				filterInfoListAttribute = new CmnFilterButton.FilterButtonInfo[filterTypeListAttribute.Length];
				for(int i = 0; i < filterTypeListAttribute.Length; i++) {
					int type = filterTypeListAttribute[i];
					string spriteName = AppUtil.GetAttributeIconSpriteName(type);
					filterInfoListAttribute[i] = new CmnFilterButton.FilterButtonInfo(type, spriteName, string.Empty);
				}
			}
			m_FilterButtonGroupAttribute.SetFilterButtonInfo(filterInfoListAttribute);
		}

		// 選択状態のトグルを表示状態にする
		this.SetSortType(m_SortState.SortType);
		this.SetOrderType(m_SortState.SortOrderType);
		
		if(m_FilterButtonGroupAttribute != null) {
			// Cloning gives the filter group its own copy of the saved filter values.
			m_FilterButtonGroupAttribute.SetValues(m_SortState.Filter1.Clone() as int[]);
		}

		SetData();
	}

	/// <summary>
	/// 表示内容が変更になった時
	/// </summary>
	public override void OnClickDesideButton()
	{
		// The second filter is stored as a new one-element int array holding 0. The state is
		// updated and saved before the base handler passes it to the callback.
		m_SortState.SetData(GetSortType(), GetOrderType(), m_FilterButtonGroupAttribute.GetValues(), new int[1]);
		SaveDataAccessor.Save(typeof(SDSortData));
		base.OnClickDesideButton();
	}
}
