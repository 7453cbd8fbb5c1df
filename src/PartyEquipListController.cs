/*
 * Lists equipment for either the reinforcement or the evolution menu, filtered by the current tab.
 * SetData stores the menu type and items, titles the menu, labels the tabs, builds the list, then
 * switches to the tab saved in PartyScene.Param.equip_list_view_type. Filtering always drops items
 * whose equip_category is 0. Evolution mode masks items failing their evolve check but keeps them
 * clickable. Reinforcement mode masks and disables fully upgraded items. A tap stores focus_equip
 * and moves on; a long press stores detail_equip and opens the info dialog.
 */
using UnityEngine;
using VelveRix;

/// @brief 装備リスト用コントローラー
public class PartyEquipListController : AppMenuBase 
{
	/// <summary>
	/// Filled only by OnCreateTab, so the tabs must be created before SetData loops over its
	/// Length.
	/// </summary>
	CmnButtonTabDisplay[] m_ButtonTabList; // ボタンタブキャッシュ

	[SerializeField][DisplayName("アイテムリスト表示コンポーネント")]
	CmnItemListDisplay m_ItemListDisp; // アイテムリスト管理コンポーネントへの参照

	[SerializeField][DisplayName("長押し説明ラベル")]
	UILabel m_MessageLabel = null; // 長押し説明ラベル

	[SerializeField][DisplayName("所持数タイトルラベル")]
	UILabel m_PossessionTitleLabel = null; // 所持数タイトルラベル

	[SerializeField][DisplayName("所持率ラベル")]
	UILabel m_PossessionLabel = null; // 所持率ラベル

	[SerializeField][DisplayName("空ラベルTopObj")]
	GameObject m_EmptyTopObj = null; // 空ラベルオブジェクトTop
	
	[SerializeField][DisplayName("空ラベル")]
	UILabel m_EmptyLabel = null; // 空ラベル

	/// <summary>
	/// ButtonClickFunc loops over this count rather than the array length.
	/// </summary>
	[SerializeField][DisplayName("ボタンタブの数")]
	int m_ButtonTabNum = 3; // ボタンタブの数

	/// @brief リスト中のタブのタイプ
	public enum ListType
	{
		/// <summary>
		/// Values double as tab indices and as offsets for the tab label text (80400 + index).
		/// </summary>
		All = 0, // すべて
		Weapon, // 武器
		Protector, // 防具
	}

	PartyScene.MenuType m_MenuType;
	ListType m_CurrentEquipListType; // 現在表示中のタブ
	EquipData[] m_EquipList = null;

	/// @brief 表示データの設定
	public void SetData( PartyScene.MenuType _menutype, EquipData[] equip_data_list )
	{
		// 分岐
		m_MenuType = _menutype;
		m_EquipList = equip_data_list;
		// Other menu types keep the existing title.
		switch( m_MenuType )
		{
		case PartyScene.MenuType.EquipReinforce: // 装備強化
			m_MenuConfig.menuTitle  = TextData.GetText( 80403 );
			
			break;
		case PartyScene.MenuType.EquipEvolve: // 装備進化
			m_MenuConfig.menuTitle  = TextData.GetText( 80404 );
			
			if( m_ItemListDisp != null )
			{
				// Set only in evolution mode.
				m_ItemListDisp.NonMaskPrior = true;
			}
			
			break;
		}

		// ボタンタブ初期設定
		for( int i = 0, max = m_ButtonTabList.Length; i < max; i ++ )
		{
			// ボタンタブを初期設定する
			m_ButtonTabList[ i ].SetData( i,
			                              TextData.GetText( 80400 + i ),
			                              ButtonClickFunc );
		}

		// 長押し説明ラベル
		if( m_MessageLabel != null )
		{
			m_MessageLabel.SafeText( TextData.GetText( 80407 ) );
		}

		// 所持数タイトルラベル
		if( m_PossessionTitleLabel != null )
		{
			m_PossessionTitleLabel.SafeText( TextData.GetText( 80526 ) );
		}

		// 所持率ラベル
		if( m_PossessionLabel != null )
		{
			// 所持数が装備アイテム保持上限を超えていないか
			int _text_number = ( PartyScene.Param.equip_list.Length <= PartyScene.Param.equip_slot_max ) ? 80523 : 80525;
			// Uses text 80523 while the owned count is within equip_slot_max, and 80525 once it
			// exceeds it. Both are formatted with count and maximum; for example, 120 items
			// against 100 selects 80525.
			m_PossessionLabel.SafeText( TextData.GetText( _text_number , PartyScene.Param.equip_list.Length , PartyScene.Param.equip_slot_max ) ); // 80523, 80525
		}

		// 空ラベルオブジェクトを非表示
		if( m_EmptyTopObj != null )
		{
			// Hidden here and shown again only by CreateEquipList when its list is empty.
			m_EmptyTopObj.SafeActive( false );
		}

		// 並び替え状態を変更する
		if( m_ItemListDisp != null )
		{
			// 装備に状態を設定
			m_ItemListDisp.SetSortState( this.GetType().FullName + ":" + _menutype );
		}

		// 一覧生成
		CreateEquipList();

		// 最後に押した装備タブに帰る
		ButtonClickFunc ( (int)PartyScene.Param.equip_list_view_type );
	}
	
	/// @brief 装備一覧を生成する
	public void CreateEquipList()
	{
		// Does nothing at all when no list display is assigned.
		if( m_ItemListDisp != null )
		{
			// フィルターされた装備リストを生成
			EquipData[] filtered_equip_list = null;
			// The All tab takes categories 501 and 502 only, so accessories (503) never appear in
			// any tab.
			if( m_CurrentEquipListType == ListType.All )
			{
				// 「すべて」なら武器と防具のみ
				filtered_equip_list = System.Array.FindAll( m_EquipList , x => ( x.Master.category == 501 || x.Master.category == 502 ) && x.Master.equip_category != 0 );
			}
			else
			{
				// 装備カテゴリ番号を取得
				int filter_category = 0;
				// Any other tab leaves filter_category at 0, which matches only category-0 items.
				switch( m_CurrentEquipListType )
				{
				case ListType.Weapon:
					filter_category = 501;
					break;
					
				case ListType.Protector:
					filter_category = 502;
					break;
				}
				
				filtered_equip_list = System.Array.FindAll( m_EquipList , x => x.Master.category == filter_category && x.Master.equip_category != 0 );
			}

			// 装備一覧を生成する
			m_ItemListDisp.SetData( CmnItemListDisplayListItem.ViewType.eEquip,
			                        filtered_equip_list,
			                        EquipSelectFunc,
			                        EquipLongPressFunc,
			                        false ); // フィルターを使わず手動で除外

			// 生成した一覧の状態を変更する
			CmnItemListDisplayListItem.Data[] all_disp_list = m_ItemListDisp.GetAllDispList();
			// In evolution mode, items failing CheckEvolveCondition get a mask and message but
			// remain clickable.
			if( m_MenuType == PartyScene.MenuType.EquipEvolve ) // 装備進化
			{
				foreach( CmnItemListDisplayListItem.Data disp_list_item in all_disp_list )
				{
					// 進化条件確認
					if( disp_list_item.equip_data.CheckEvolveCondition( PartyScene.Param.item_list ) != EquipEvolveError.OK ) // 成功条件ではない
					{
						disp_list_item.mask = true;
						disp_list_item.mask_message = TextData.GetText( 80406 );
						disp_list_item.click_enabled = true;
					}
					else
					{
						disp_list_item.click_enabled = true;
					}
				}
				
				// 生成ブロックの状態を更新
				m_ItemListDisp.CreateList();
				// CreateList and Refresh run after the flags are changed so the built blocks pick
				// them up.
				m_ItemListDisp.Refresh();
			}
			else // 装備強化
			{
				// 最終進化と最大までデータ強化済み
				foreach( CmnItemListDisplayListItem.Data disp_list_item in all_disp_list )
				{
					// Disabled only when both hold. For example, with max_level 50, an item at
					// level 50 whose normal skill is not maxed stays clickable.
					if( disp_list_item.equip_data.Master.max_level <= disp_list_item.equip_data.InventoryData.level && disp_list_item.equip_data.NormalSkillData.IsMaxLevel() )
					{
						// Fully upgraded items are pushed down, masked and made unclickable.
						disp_list_item.low_priority = true;
						disp_list_item.mask = true;
						disp_list_item.click_enabled = false;
					}
					else
					{
						disp_list_item.click_enabled = true;
					}
				}

				// 生成ブロックの状態を更新
				m_ItemListDisp.CreateList();
				// Same rebuild as in evolution mode, after the flags are set.
				m_ItemListDisp.Refresh();
			}
			
			// 一覧が空かどうか
			if( all_disp_list != null && all_disp_list.Length > 0 )
			{
				// 空ラベルオブジェクトを非表示
				if( m_EmptyTopObj != null )
				{
					// A non-empty list keeps the empty label hidden.
					m_EmptyTopObj.SafeActive( false );
				}
			}
			else
			{
				// 空ラベルオブジェクトを表示
				if( m_EmptyTopObj != null )
				{
					// A null or empty list shows the empty label.
					m_EmptyTopObj.SafeActive( true );
				}

				// 空メッセージを設定
				if( m_EmptyLabel != null )
				{
					m_EmptyLabel.SafeText( TextData.GetText( 80532 ) );
				}
			}
		}
	}

	/// @brief 並び順ボタンを押した際に呼ばれるコールバック
	public void OnClickSortButton()
	{
		// ソート用のダイアログを実行する
		m_ItemListDisp.OpenEquipSortDialog();
	}
	
	/// @brief ボタンタブをクリックした時に呼ばれるコールバック
	public void ButtonClickFunc( int type )
	{
		// 表示されているリストタブ（サブカテゴリ）と新たに選択されたものが異なる
		if( m_CurrentEquipListType != (ListType)type )
		{
			// Local
			m_CurrentEquipListType = (ListType)type;

			// Save
			PartyScene.Param.equip_list_view_type = (ListType)type;

			// 今のビューを一旦クリア
			m_ItemListDisp.Clear();

			// Viewを再構築
			CreateEquipList();
		}

		// ボタンのアクティブ状態変更
		for( int i = 0, num = m_ButtonTabNum; i < num; i ++ )
		{
			// タブをタップ状態にする
			if( i == type )
			{
				// The tab whose index equals type is marked active and every other tab inactive.
				// This happens on every call, while the list is rebuilt only when the tab actually
				// changes.
				m_ButtonTabList[i].SetActive( true );
			}
			// 全てのタブを非タップ状態にする
			else
			{
				m_ButtonTabList[i].SetActive( false );
			}
		}
	}

	/// @brief どの装備しているキャラも装備していない装備アイテムボタンを押したとき
	public void EquipSelectFunc( CmnItemListDisplayListItem _item )
	{
		// 装備情報を保存する
		PartyScene.Param.focus_equip = _item.GetData().equip_data;

		// ステータスを表示する
		switch( m_MenuType )
		{
		case PartyScene.MenuType.EquipReinforce: // 装備強化
			// When return_to_material_select is set, the selection returns one menu back instead
			// of opening the material select menu.
			if( !PartyScene.Param.return_to_material_select )
			{
				AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipReinforceMaterialSelect , true );
			}
			else
			{
				AppSceneBase.BackMenu( 1, true );
			}
			break;
		case PartyScene.MenuType.EquipEvolve: // 装備進化
			// Evolution always opens the evolve info menu with the stored focus_equip.
			AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipEvolveInfo , true );
			break;
		}
	}

	/// @brief どの装備しているキャラも装備していない装備アイテムボタンを長押ししたとき
	public void EquipLongPressFunc( CmnItemListDisplayListItem _item )
	{
		// 詳細情報を保存する
		PartyScene.Param.detail_equip = _item.GetData().equip_data;
		
		// 装備詳細ダイアログオープン
		AppSceneBase.OpenDialog( (int)PartyScene.MenuType.EquipInfo );
	}

	/// @brief ボタンタブのリスト項目が生成された際に呼ばれるコールバック
	public void OnCreateTab( LinkPrefab linkPrefab, GameObject create )
	{
		// Allocated on the first created tab with m_ButtonTabNum slots. linkPrefab.Number is the
		// index, so it must stay below that count.
		if( m_ButtonTabList == null )
			m_ButtonTabList = new CmnButtonTabDisplay[ m_ButtonTabNum ] ;
		
		CmnButtonTabDisplay _cbtd = create.GetComponent<CmnButtonTabDisplay>();
		if( _cbtd != null )
		{
			// A created object without CmnButtonTabDisplay leaves its slot null.
			m_ButtonTabList[linkPrefab.Number] = _cbtd;
		}
	}
}
