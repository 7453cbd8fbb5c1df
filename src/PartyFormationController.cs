/*
 * Runs the party screen for two menus. In Formation, taps on party and unit list icons edit the
 * members. In EquipUnitSelect, a tap picks a unit and opens the equip menu. SetData sets the texts
 * and callbacks for the menu type, wraps PartyScene.Param.party_list in a PartyFormationEditData,
 * creates one adapter page per MAX_PARTY_NUM and fills the unit list. Changing page updates the
 * current party index and select_party_id and marks the page's members in the unit list. On Close,
 * or before a scene fade, yieldUpdateParty asks whether to save the edited parties. If confirmed,
 * it sends them to the server and applies them to the local party list on the response.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using VelveRix;

public class PartyFormationController : AppMenuBase
{
	//********************************************************************************
	// Serialize Member
	//********************************************************************************
	[DisplayName("アダプタ(パーティ)")]
	[SerializeField]
	private ListItemAdapter m_PartyAdapter;
	
	[DisplayName("ユニットリスト表示コンポーネント")]
	[SerializeField]
	private CmnUnitListDisplay m_MemberListDisp;
	
	[DisplayName("メッセージ")]
	[SerializeField]
	private UILabel m_MessageLabel;

	[DisplayName("パーティ名")]
	[SerializeField]
	private UILabel m_PartyNameLabel;

	[DisplayName("待機中メンバー")]
	[SerializeField]
	private UILabel m_MemberTitleLabel;

	[DisplayName("タイトル(Link)")]
	[SerializeField]
	private UILabel m_TitleLabel;

	[DisplayName("ステータス切り替えボタン(Link)")]
	[SerializeField]
	private CmnStatusSelectButton m_StatusSelect;

	[DisplayName("ソートボタンテキスト(Link)")]
	[SerializeField]
	private UILabel m_SortButtonText;

	[DisplayName("遷移ボタンテキスト(Link)")]
	[SerializeField]
	private UILabel m_TransitionButtonText;

	[DisplayName("メンバースライドアニメーション")]
	[SerializeField]
	private Animation m_MemberSlideAnim;
	
	//********************************************************************************
	// Private Member
	//********************************************************************************
	PartyScene.MenuType m_MenuType;
	
	/// <summary>
	/// Created in SetData only when party_list is not null. The page change and tap handlers use it
	/// without a null check, so SetData must have got that far before they run.
	/// </summary>
	PartyFormationEditData m_EditPartyData;
	
	//********************************************************************************
	// Private Function
	//********************************************************************************
	public override void Close()
	{
		// base.Close waits in yieldClose until the save flow ends, while SaveUserParty and the
		// callback removal run right away.
		StartCoroutine( yieldClose() );
		PartyScene partyScene = SceneManager.CurrentScene as PartyScene;
		partyScene.SaveUserParty();
		// Undoes the pre-fade registration made in SetData for Formation, so a later scene change
		// does not start the save flow again.
		SceneManager.PreFadeCallback.Remove( yieldPreFade );
	}

	private IEnumerator yieldClose()
	{
		yield return StartCoroutine( yieldUpdateParty() );
		base.Close();
	}

	/// <summary>
	/// 画面遷移の終了前コールバック
	/// </summary>
	/// <param name="_args">Arguments.</param>
	private IEnumerator yieldPreFade( SceneEventArgs _args )
	{
		// Registered with priority 127 in SetData for Formation. It lets a scene change run the
		// save confirmation and upload as a pre-fade step.
		yield return StartCoroutine( yieldUpdateParty() );
	}


	protected override void Awake()
	{
		base.Awake();
		if( m_PartyAdapter != null )
		{
			m_PartyAdapter.OnIndexChanged += UnitIndexChangeFunc;
			m_PartyAdapter.OnCreated += OnListItemCreateFunc;
			
			// Covers an adapter that already holds items when Awake subscribes, running the
			// creation handler directly.
			if( 0 < m_PartyAdapter.ItemCount )
			{
				OnListItemCreateFunc();
			}
		}
	}
	
	void OnDestroy()
	{
		if( m_PartyAdapter != null )
		{
			m_PartyAdapter.OnIndexChanged -= UnitIndexChangeFunc;
			m_PartyAdapter.OnCreated -= OnListItemCreateFunc;
		}
	}
	
	
	public void OnListItemCreateFunc()
	{
		StartOrStackCoroutine( YieldAdapterActiveFunc() );
	}
	
	public IEnumerator YieldAdapterActiveFunc()
	{
		// The end-of-frame waits place the slide animation and the scroll after the frame in which
		// the items were created. UnitIndexChangeFunc runs after the scroll, so it reads the
		// scrolled Index.
		yield return new WaitForEndOfFrame();
		if( m_MemberSlideAnim != null )
		{
			m_MemberSlideAnim.Play();
		}
		
		m_PartyAdapter.Scroll( PartyScene.Param.current_party_index );
		yield return new WaitForEndOfFrame();

		// ユニットデータなどの更新
		UnitIndexChangeFunc();
	}
	
	//********************************************************************************
	// Public Function
	//********************************************************************************
	/// <summary>
	/// セットアップ処理
	/// </summary>
	public void SetData( PartyScene.MenuType _menutype )
	{
		m_MenuType = _menutype;
		// select_party_id counts from 1 and the index from 0, so party id 3 maps to index 2.
		PartyScene.Param.current_party_index = PartyScene.Param.select_party_id - 1;
		
		// AdapterItemの操作用関数
		Action<CmnDetailUnitIcon> PartyUnitSelect = null;
		Action<CmnDetailUnitIcon> MemberUnitSelect = null;
		CmnDetailUnitIcon.ViewType viewType = CmnDetailUnitIcon.ViewType.eDefault;
		
		// 初期表示ユニットをindex0から
		bool tab_auto_index_reset = false;
		
		// メニュー種類別の設定
		switch( m_MenuType )
		{
		// In Formation, taps edit the party, the status button is shown, and saving is hooked into
		// scene changes. enter_fomation_type is set only if no menu has set it yet, so it records
		// which of the two menus was entered first.
		case PartyScene.MenuType.Formation:
			// タイトル
			if( m_TitleLabel != null )
			{
				m_TitleLabel.SafeText( TextData.GetText( 80200 ) );
			}
			
			// メッセージ
			if( m_MessageLabel != null )
			{
				m_MessageLabel.SafeText( TextData.GetText( 80201 ) );
			}

			// 遷移ボタンテキスト
			if( m_TransitionButtonText != null )
			{
				m_TransitionButtonText.SafeText( TextData.GetText( 80206 ) );
			}
			
			PartyUnitSelect = PartyUnitSelectFunc;
			MemberUnitSelect = MemberUnitSelectFunc;
			viewType = CmnDetailUnitIcon.ViewType.eFormation;
			tab_auto_index_reset = true;
			m_StatusSelect.gameObject.SafeActive( true );
			
			// 画面遷移前の保存確認用コールバック登録
			SceneManager.PreFadeCallback.Add( yieldPreFade, 127 );


			// 入ったメニューが
			// 「編成」
			// 「編成から装備変更」
			// なら、入ったメニューを「編成から」に
			if( PartyScene.Param.enter_fomation_type == PartyScene.FormationEnterType.None )
			{
				// 編成から入った場合
				PartyScene.Param.enter_fomation_type = PartyScene.FormationEnterType.Formation;
			}

			break;
		// In EquipUnitSelect, taps from both the party pages and the unit list choose a unit to
		// equip. The status button is hidden, and no save hook is registered.
		case PartyScene.MenuType.EquipUnitSelect:
			if (m_TitleLabel != null)
			{
				m_TitleLabel.SafeText( TextData.GetText( 80204 ) );
			}

			if (m_MessageLabel != null)
			{
				m_MessageLabel.SafeText( TextData.GetText( 80205 ) );
			}

			// 遷移ボタンテキスト
			if( m_TransitionButtonText != null )
			{
				m_TransitionButtonText.SafeText( TextData.GetText( 80207 ) );
			}

			PartyUnitSelect = EquipUnitSelectFunc;
			MemberUnitSelect = EquipUnitSelectFunc;
			viewType = CmnDetailUnitIcon.ViewType.eDefault;
			tab_auto_index_reset = false;
			m_StatusSelect.gameObject.SafeActive( false );

			// 入ったメニューが
			// 「装備」から
			// なら、入ったメニューを「装備から」に
			if( PartyScene.Param.enter_fomation_type == PartyScene.FormationEnterType.None )
			{
				PartyScene.Param.enter_fomation_type = PartyScene.FormationEnterType.EquipChange;
			}
			break;
		default:
			DWDebug.LogWarning( "PartyFormationController.SetData : menu type invalid : " + m_MenuType.ToString() );
			break;
		}
		
		// 補助テキスト
		if( m_MemberTitleLabel != null )
		{
			m_MemberTitleLabel.SafeText( TextData.GetText( 80202 ) );
		}
		
		// ボタンテキスト
		if( m_SortButtonText != null )
		{
			m_SortButtonText.SafeText( TextData.GetText( 80203 ) );
		}
		
		if( m_StatusSelect != null )
		{
			// The status selector starts at type 0, and OnChangeStatus handles later changes.
			m_StatusSelect.SetData( 0, OnChangeStatus );
		}
		
		PartyData[] partyList = PartyScene.Param.party_list;
		// Returning here skips the edit data, the adapter pages and the unit list setup.
		if( partyList == null )
		{
			return;
		}

		m_EditPartyData = new PartyFormationEditData( partyList, PartyScene.Param.current_party_index );
		
		List<CmnPartyListItem.Data> listData = new List<CmnPartyListItem.Data>();
		
		// One page is always made for each MAX_PARTY_NUM. Pages past the edit list get null
		// party_data. With 3 edited parties and a maximum of 5, pages 3 and 4 are empty.
		for( int i = 0; i < PartyConst.MAX_PARTY_NUM; i++ )
		{
			CmnPartyListItem.Data addData = new CmnPartyListItem.Data();
			addData.party_data = ( m_EditPartyData.EditPartyDataList == null || m_EditPartyData.EditPartyDataList.Length <= i ) ? null : m_EditPartyData.EditPartyDataList[ i ];
			addData.unit_long_press_func = UnitLongPressFunc;
			addData.unit_select_func = PartyUnitSelect;
			addData.unit_drag_start_func = this.PartyUnitDragStartFunc;
			addData.view_type = viewType;
			
			listData.Add( addData );
		}
		
		
		// パーティ数分アダプタを作成
		if( m_PartyAdapter != null )
		{
			m_PartyAdapter.Create<CmnPartyListItem.Data>( listData.ToArray() );
		}
		
		// ユニットリストの表示
		if( m_MemberListDisp != null )
		{
			// コンポーネント固有のソートキーを設定
			m_MemberListDisp.SetSortState( this.GetType().FullName + ":" + _menutype );
			// データのセットアップ
			m_MemberListDisp.SetData( viewType, PartyScene.Param.unit_list, MemberUnitSelect, this.UnitLongPressFunc, tab_auto_index_reset );
		}
	}
	
	/// <summary>
	/// ページが変わったときの処理
	/// </summary>
	public void UnitIndexChangeFunc()
	{
		if( m_PartyAdapter == null )
		{
			return;
		}
		
		// The adapter's page index becomes both the scene's current party index and the edit
		// data's selected party.
		PartyScene.Param.current_party_index = m_PartyAdapter.Index;
		m_EditPartyData.SetSelectPartyIdx( m_PartyAdapter.Index );
		
		CmnPartyListItem.Data selectedData = m_PartyAdapter.GetItem<CmnPartyListItem.Data>( m_PartyAdapter.Index );

		if( selectedData != null )
		{
			if( selectedData.party_data != null )
			{
				// select_party_id changes only for pages that have a party. An empty page clears
				// the name but keeps the previous id.
				PartyScene.Param.select_party_id = selectedData.party_data.Formation.party_id;
			}

			if( m_PartyNameLabel != null )
			{
				m_PartyNameLabel.SafeText( selectedData.party_data == null ? string.Empty : selectedData.party_data.Formation.PartyName );
			}
		}
		
		// Marks the selected party's unit slot numbers in the unit list. The second argument is
		// true only in the Formation menu.
		m_MemberListDisp.SetPartyUnit( m_EditPartyData.GetSelectEditPartyData().GetUnitSlotNoList(), m_MenuType == PartyScene.MenuType.Formation );
	}

	public void OnCreateTitle( LinkPrefab linkprefab, GameObject create )
	{
		m_TitleLabel = create.GetComponentInChildren<UILabel>();
	}

	public void OnCreateStatusButton( LinkPrefab linkprefab, GameObject create )
	{
		m_StatusSelect = create.GetComponentInChildren<CmnStatusSelectButton>();
	}

	public void OnCreateSortButton( LinkPrefab linkprefab, GameObject create )
	{
		m_SortButtonText = create.GetComponentInChildren<UILabel>();
	}
	
	public void OnCreateTransitionButton( LinkPrefab linkprefab, GameObject create )
	{
		m_TransitionButtonText = create.GetComponentInChildren<UILabel>();
	}
	
	public void OnChangeStatus( int _type )
	{
		PartyScene.Param.view_param_type = _type;
		// Both views are refreshed so that the chosen view_param_type shows on the party pages and
		// the unit list.
		m_PartyAdapter.Refresh();
		m_MemberListDisp.Refresh();
	}
	
	public void OnClickSortButton()
	{
		if( m_MemberListDisp != null )
		{
			m_MemberListDisp.OpenSortDialog();
		}
	}
	
	/// <summary>
	/// ユニット(カードロール上の)長押し時コールバック
	/// </summary>
	public void UnitLongPressFunc( UnitData _unit )
	{
		if( _unit == null )
		{
			return;
		}

		// The CharaInfo dialog reads focus_unit_slot_no to know which unit to show.
		PartyScene.Param.focus_unit_slot_no = _unit.InventoryData.slot_no;
		AppSceneBase.OpenDialog( (int)PartyScene.MenuType.CharaInfo );
	}
	
	/// <summary>
	/// 編成パーティアダプタアイテムのドラッグコールバック
	/// </summary>
	public void PartyUnitDragStartFunc( UnitData _unit )
	{
	}
	
	/// <summary>
	/// 編成パーティアダプタアイテムのタップコールバック
	/// </summary>
	public void PartyUnitSelectFunc( CmnDetailUnitIcon _icon )
	{
		// The adapter and the unit list marks are rebuilt only when the edit data reports true,
		// that is, when the tap changed the party.
		bool removed = m_EditPartyData.SelectUnitIconByPartyList( _icon );

		if( removed )
		{
			m_PartyAdapter.Refresh();
			m_MemberListDisp.SetPartyUnit( m_EditPartyData.GetSelectEditPartyData().GetUnitSlotNoList(), true );
		}
	}
	
	/// <summary>
	/// ユニットリストアイテムのタップコールバック
	/// </summary>
	public void MemberUnitSelectFunc( CmnDetailUnitIcon _icon )
	{
		CmnUnitListItem.Data listItemData = m_MemberListDisp.GetItemData( _icon.Unit );
		
		// Units already in the party are ignored when tapped in the unit list.
		if( listItemData.is_party )
		{
			return;
		}

		bool added = m_EditPartyData.SelectUnitIconByUnitList( listItemData );

		if( added )
		{
			m_PartyAdapter.Refresh();
			m_MemberListDisp.SetPartyUnit( m_EditPartyData.GetSelectEditPartyData().GetUnitSlotNoList(), true );
		}
		else
		{
			// When no unit was added, only the list is refreshed, so its icons redraw with the
			// party unchanged.
			m_MemberListDisp.Refresh();
		}
	}
	

	private IEnumerator yieldUpdateParty()
	{
		// Icon selection states are cleared before collecting, so a half-made selection does not
		// carry over.
		m_EditPartyData.ResetUnitIconByPartyList();
		m_EditPartyData.ResetUnitIconByUnitList();

		// A null or empty list means nothing was edited, so no confirm dialog is shown.
		EditPartyData[] _update_party_list = m_EditPartyData.GetUpdatePartyData();
		
		if( _update_party_list == null || _update_party_list.Length == 0 )
		{
			yield break;
		}

		int _unlock_count = 0;
		// The input lock is released as many times as needed to fully unlock it for the dialog,
		// and the count is kept. The dialog callback locks the same number of times. For example,
		// a lock taken twice is released twice and then locked twice again.
		while( DWInput.IsInputLock )
		{
			DWInput.Unlock();
			_unlock_count++;
		}
		
		bool _closed_confirm_dialog = false;
		bool _is_update = false;
		( SceneManager.CurrentScene as PartyScene ).OpenPartySaveConfirmDialog
		(
			( DialogResult result ) =>
			{
				if( result == DialogResult.OK )
				{
					_is_update = true;
				}
				
				for( int i = 0; i < _unlock_count; i++ )
				{
					DWInput.Lock();
				}

				_closed_confirm_dialog = true;
			}
		);
		
		
		// Waits one frame at a time until the dialog callback has run.
		while( _closed_confirm_dialog == false )
		{
			yield return null;
		}

		// 保存しない
		if( _is_update == false )
		{
			yield break;
		}
		
		List<PartyFormationData> _update_formation_list = new List<PartyFormationData>();
		List<PartyMemberData> _update_member_list = new List<PartyMemberData>();

		// Starts from the current loading resource and is replaced by the first unit of a favorite
		// party among the edited ones. If several are favorites, the last one wins.
		string _unit_resource_name = RuntimeData.LoadingCharaResource;

		foreach( EditPartyData _party in _update_party_list )
		{
			if( _party.EditFormation != null )
			{
				_update_formation_list.Add( _party.EditFormation );
			}

			if( _party.EditMemberList != null )
			{
				_update_member_list.AddRange( _party.EditMemberList );
			}
			
			if( _party.Formation.is_favorite )
			{
				_unit_resource_name = _party.UnitList[ 0 ].ResourceName;
			}
		}
		
		RequestData_PartyUpdateFormation req = new RequestData_PartyUpdateFormation();
		req.party_formation_data = _update_formation_list.ToArray();
		req.party_member_data = _update_member_list.ToArray();

		// Waits for the request. The callback finds each edited party in the local list by
		// party_id, applies the formation, members and units, and recalculates its parameters.
		yield return AppHttpRequest.Send<ResponseData_PartyUpdateFormation>
		(
			APINames.PARTY_UPDATEFORMATION,
			req,
			( ResponseData_PartyUpdateFormation response ) =>
			{
				PartyData[] _partyList = PartyScene.Param.party_list;
				foreach( EditPartyData _edit in _update_party_list )
				{
					foreach( PartyData _party in _partyList )
					{
						if( _edit.EditFormation.party_id == _party.Formation.party_id )
						{
							_party.SetData( _edit.EditFormation, _edit.EditMemberList, _edit.UnitList );
							_party.CalcParams( true );
							break;
						}
					}
				}

				// The loading resource changes only inside the response callback, after the local
				// parties have been updated.
				RuntimeData.LoadingCharaResource = _unit_resource_name;
			}
		);
	}
	
	/// <summary>
	/// ユニットリストアイテムのタップコールバック
	/// </summary>
	public void EquipUnitSelectFunc( CmnDetailUnitIcon _icon )
	{
		// Taps on empty icons are ignored.
		if( _icon == null || ( _icon.Unit == null ) )
		{
			return;
		}
		
		// 選択したユニットの保持
		PartyScene.Param.focus_unit_slot_no = _icon.Unit.InventoryData.slot_no;
		// 装備ブーストメニューに遷移
		AppSceneBase.OpenMenu( (int)PartyScene.MenuType.Equip, true, true, false );
	}
	
	/// <summary>
	/// ボタンが押されたときの処理
	/// </summary>
	public void OnClickTransitionButton()
	{
		switch( m_MenuType )
		{
		// If Formation was reached from the equip side, this returns to the previous menu.
		// Otherwise it opens EquipUnitSelect.
		case PartyScene.MenuType.Formation:
			// 入ったメニューが
			// 「装備」から
			// なら、元の画面に戻る
			if (PartyScene.Param.enter_fomation_type == PartyScene.FormationEnterType.EquipChange)
			{
				AppSceneBase.BackMenu();
			}
			else
			{
				AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipUnitSelect, true, true, true );
			}
			break;
			
		// If EquipUnitSelect was reached from Formation, this returns to the previous menu.
		// Otherwise it opens Formation, so the two menus swap back and forth without stacking.
		case PartyScene.MenuType.EquipUnitSelect:
			// 入ったメニューが
			// 「編成」から
			// なら、元の画面に戻る
			if( PartyScene.Param.enter_fomation_type == PartyScene.FormationEnterType.Formation )
			{
				AppSceneBase.BackMenu();
			}
			else
			{
				AppSceneBase.OpenMenu( (int)PartyScene.MenuType.Formation, true, true, true );
			}
			break;

		default:
			DWDebug.LogWarning( "PartyFormationController.OnClickTransitionButton : menu type invalid : " + m_MenuType.ToString() );
			break;
		}
	}
}
