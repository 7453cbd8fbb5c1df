/*
 * Fills a fixed set of item icon slots and their count labels from a list of battle drops. Icons
 * arrive one at a time through OnCreateItemIcon, which creates the slot array on its first call,
 * so SetData relies on that callback having run at least once.
 */
using UnityEngine;
using VelveRix;

public class BattleGetItemListController : DWBehaviour
{
	[SerializeField, DisplayName("最大アイテムアイコン数")] private int m_MaxItemIconNum;
	[SerializeField, DisplayName("アイテム個数表示")] private UILabel[] m_ItemNums;
	
	private CmnItemIcon[] m_ItemIconList;
	
	public void Awake()
	{
		
	}
	
	//-----------------------------------------------
	//
	//	メソッド
	//
	//-----------------------------------------------
	
	public void SetData(BattleDrop[] drops)
	{
		// labelIndex follows the slot position, including null slots, so each label stays paired
		// with its icon slot, while dataIndex advances only when a drop is shown. With three drops
		// and five icons, slots 0-2 are shown and slots 3-4 are hidden with their labels.
		int labelIndex = 0;
		int dataIndex = 0;
		
		// アイコンデータを更新
		foreach (CmnItemIcon item in m_ItemIconList) {
			if (item != null) {
				if (drops.Length > dataIndex) {
					item.SetData(drops[dataIndex].item_id);
					if (m_ItemNums.Length > labelIndex) {
						m_ItemNums[labelIndex].SafeText( TextData.GetText( 140106, drops[dataIndex].num) );
						m_ItemNums[labelIndex].gameObject.SafeActive(true);
					}
					item.gameObject.SafeActive(true);
					dataIndex++;
				}else{
					item.gameObject.SafeActive(false);
					
					if(m_ItemNums.Length > labelIndex){
						m_ItemNums[labelIndex].gameObject.SafeActive(false);
					}
				}
			}
			labelIndex++;
		}		
	}
	
	/// <summary>
	/// アイテムアイコンがこのレイアウトの子になった時のコールバック
	/// </summary>
	public void OnCreateItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		if(m_ItemIconList == null) {
			// The array is sized once from m_MaxItemIconNum, and each icon goes to the slot given
			// by its LinkPrefab number.
			m_ItemIconList = new CmnItemIcon[m_MaxItemIconNum];
		}
		
		CmnItemIcon itemIcon = create.GetComponent<CmnItemIcon>();
		if(itemIcon != null){
			m_ItemIconList[linkPrefab.Number] = itemIcon;
		}
	}
}
