/*
 * Draws one row of a VelveRix item list as either a mission reward or a shop product, chosen by
 * Data.view_type. The list calls OnItemShow, which passes to SetData. SetData casts Data.data to
 * the matching type and fills the icon, name, count, price and buy button. The icon and the button
 * are not serialized: OnCreateItemIcon and OnCreateButton set them when the linked prefabs are
 * created, and until then SetData skips them.
 */
#pragma warning( disable : 108, 114, 219 )
using System;
using UnityEngine;
using VelveRix;


/// <summary>
/// 購入品一覧アイテム
/// </summary>
public class CmnPurchaseListItem : VelveRix.ListItemGeneric<CmnPurchaseListItem.Data>
{
	#region CONST, READONLY, STATIC
	[Serializable]
	private class LabelGroup
	{
		[DisplayName("ベースオブジェクト")]
		public GameObject base_obj;
		[DisplayName("テキスト")]
		public UILabel text_label;
		[DisplayName("値")]
		public UILabel value_label;
	}
	public enum ViewType
	{
		MissionReward,
		Purchase,
	}

	public class Data
	{
		public CmnPurchaseListItem.ViewType view_type;
		public object data;
		public Action<CmnPurchaseListItem.Data> click_button_func;
		public string button_label;
	}
	#endregion

	#region SerializeField
	/// <summary>
	/// アイテム名ラベル
	/// </summary>
	[SerializeField, DisplayName("アイテム名")]
	private UILabel m_ItemNameLabel;

	/// <summary>
	/// アイテム数ラベル
	/// </summary>
	[SerializeField, DisplayName("アイテム数")]
	private UILabel m_ItemNumLabel;

	/// <summary>
	/// アイテム価格グループ
	/// </summary>
	[SerializeField, DisplayName("ラベル")]
	private LabelGroup m_LabelGroup;

	#endregion

	#region PRIVATE
	/// <summary>
	/// アイテムアイコン
	/// </summary>
	private CmnItemIcon m_ItemIcon;

	/// <summary>
	/// 購入ボタン
	/// </summary>
	private CmnDialogButton m_ButtonBuy;

	/// <summary>
	/// アイテムデータ情報
	/// </summary>
	private Data m_Data = null;
	#endregion

	#region PUBLIC

	/// <summary>
	/// Forwards the click with this row's Data, so one handler can serve every row.
	/// </summary>
	public void OnClickButtonFunc()
	{
		if (this.m_Data != null
		 && this.m_Data.click_button_func != null)
		{
			this.m_Data.click_button_func(this.m_Data);
		}
	}

	public void SetData(Data _data)
	{
		this.m_Data = _data;

		// A null item or payload returns at once and leaves the row's labels as they were.
		if (this.m_Data == null
		 || this.m_Data.data == null)
		{
			return;
		}

		switch (this.m_Data.view_type)
		{
			case ViewType.MissionReward:
				// A payload of another type fails the cast, and the row is left untouched.
				RewardData _reward = this.m_Data.data as RewardData;
				if (_reward != null)
				{
					if (m_ItemIcon != null)
					{
						m_ItemIcon.SetData(_reward.item_id);
					}
					if (m_ItemNameLabel != null)
					{
						m_ItemNameLabel.SafeText(_reward.ConvertToItemMaster().name);
					}
					if (m_ItemNumLabel != null)
					{
						m_ItemNumLabel.SafeText(TextData.GetText(50200, _reward.num));
					}

					// Reward rows have no price and no buy button, so both are hidden.
					if (m_LabelGroup != null
					 && m_LabelGroup.base_obj != null)
					{
						m_LabelGroup.base_obj.SafeActive(false);
					}
					if (m_ButtonBuy != null)
					{
						m_ButtonBuy.gameObject.SetActive(false);
					}
				}
				break;
			case ViewType.Purchase:
				ShopProductItemData _shop_data = this.m_Data.data as ShopProductItemData;
				if (_shop_data != null)
				{
					// The count text from TextData 50200 is always used. A non-empty
					// supplement_text is appended through TextData 30410.
					string _add_text;
					if (string.IsNullOrEmpty(_shop_data.supplement_text))
					{
						_add_text = TextData.GetText(50200, _shop_data.num);
					}
					else
					{
						_add_text = TextData.GetText(50200, _shop_data.num)
								  + TextData.GetText(30410, _shop_data.supplement_text);
					}

					if (m_ItemIcon != null)
					{
						m_ItemIcon.SetData(_shop_data);
					}
					if (m_ItemNameLabel != null)
					{
						m_ItemNameLabel.SafeText(_shop_data.goods_name);
					}
					if (m_ItemNumLabel != null)
					{
						m_ItemNumLabel.SafeText(_add_text);
					}
					if (m_LabelGroup != null
					 && m_LabelGroup.base_obj != null)
					{
						m_LabelGroup.base_obj.SafeActive(true);
						// The price label is written only when base_obj is set. value_label itself
						// is not checked for null.
						m_LabelGroup.value_label.SafeText(TextData.GetText(50201, _shop_data.price));
					}
					if (m_ButtonBuy != null)
					{
						m_ButtonBuy.gameObject.SetActive(true);
						m_ButtonBuy.Label = this.m_Data.button_label;
						// An item that cannot be bought keeps its button visible under the
						// Disable category.
						m_ButtonBuy.Category = _shop_data.buy_enable ? DialogButtonCategory.Positive
																	  : DialogButtonCategory.Disable;
					}
				}
				break;
		}
	}

	protected override void OnItemShow(int index, Data item)
	{
		SetData(item);
	}

	protected override void OnItemHide(int index, Data item)
	{
	}

	protected override void OnItemRelease(int index, Data item)
	{
	}

	#endregion

	#region PRIVATE

	/// <summary>
	/// プレハブクリエイト
	/// </summary>
	public void OnCreateItemIcon(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		// The icon's collider is turned off so the icon does not react to clicks on its own.
		m_ItemIcon = create.GetComponent<CmnItemIcon>();
		if (m_ItemIcon != null)
		{
			m_ItemIcon.IconCollider.enabled = false;
		}
	}

	public void OnCreateButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonBuy = create.GetComponent<CmnDialogButton>();
	}

	#endregion
}
