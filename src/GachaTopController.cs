/*
 * Builds the gacha top banner list. Each group is wrapped with ItemClickFunc as its click handler
 * and shown through the adapter, sorted by order_no. A click stores the group in
 * GachaScene.Param.select_group and opens the free or charge menu. The controller also opens the
 * dialog for sub-tutorial 7 when the main tutorial is finished and that sub-tutorial is not yet
 * cleared.
 */
using System;
using System.Collections.Generic;
using VelveRix;
using UnityEngine;

public class GachaTopController : AppMenuBase {
	[SerializeField]
	[DisplayName( "アダプタ" )]
	private ListItemAdapter m_Adapter = null;

	
	/// <summary>
	/// データ設定
	/// </summary>
	public void SetData( GachaGroupData[] gacha_group_data_list ) {
		if ( gacha_group_data_list == null ) {
			return;
		}
		
		List<GachaBannerListItem.Data> list = new List<GachaBannerListItem.Data>();

		foreach ( GachaGroupData gacha_group_data in gacha_group_data_list ) {
			GachaBannerListItem.Data data = new GachaBannerListItem.Data();
			data.gacha_group_data = gacha_group_data;
			data.click_func = ItemClickFunc;
		
			list.Add( data );
		}
		
		
		if ( m_Adapter != null ) {
			m_Adapter.Create<GachaBannerListItem.Data>( list.ToArray() );
			// Sorts by ascending order_no; for example, 30, 10, 20 is shown as 10, 20, 30. The
			// sort is applied to the adapter after Create.
			m_Adapter.Sort<GachaBannerListItem.Data>(
				( x, y ) => { return x.gacha_group_data.GroupMaster.order_no - y.gacha_group_data.GroupMaster.order_no; }
			);
		}
		
		// チュートリアル
		TutorialManager.Initialize( RuntimeData.UserID );
		if ( TutorialManager.IsFinished() && !TutorialManager.IsClearSubTutorial( 7 ) ) {
			AppSceneBase.CommonMenuManager.OpenSubTutorialDialog( 7 );
		}
	}

	/// <summary>
	/// 指定したガチャへ
	/// </summary>
	/// <param name="gacha_group_data"></param>
	public void ItemClickFunc( GachaGroupData gacha_group_data ) {
		DWDebug.Log( "GachaTopController.ItemClickFunc( " + gacha_group_data.GroupMaster.gacha_group_id + " )" );

		// select_group must be set before OpenMenu, because the free and charge menu cases read
		// it.
		GachaScene.Param.select_group = gacha_group_data;

		if ( gacha_group_data.IsFree ) {
			AppSceneBase.OpenMenu( ( int )GachaScene.MenuType.GachaFree );
		} else {
			AppSceneBase.OpenMenu( ( int )GachaScene.MenuType.GachaCharge );
		}
	}
}
