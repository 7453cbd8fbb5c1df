/*
 * Builds the preview panel for evolving one piece of equipment. SetData clones the base
 * equipment's inventory data and sets its item id to the master's evolve_to, so the EquipData
 * built from it gives the evolved name, icon, skill and dress name. It then lists the materials
 * from the base master's material group against the counts held in PartyScene.Param, shows the
 * money cost, and turns the evolve check's error flags into an attention text and a decide button
 * state. The OnCreate callbacks store the icon, material slot, popup and button references as
 * linked prefabs are created, and they must run before SetData, which indexes
 * m_MaterialItemIconList and uses m_DecideButton without a null check. Pressing a material icon
 * opens the name popup and releasing it closes the popup.
 */
using UnityEngine;
using VelveRix;

public class PartyEvolveInfoController : AppMenuBase
{
	[BeginGroup( "進化後情報" )]
	[DisplayName( "装備名ラベル" )]
	[SerializeField]
	private UILabel m_NameLabel;

	[DisplayName( "アイコン(Link)" )]
	[SerializeField]
	private CmnItemIcon m_ItemIcon;

	[DisplayName( "スキル情報" )]
	[SerializeField]
	private CmnSkillInfoDisplay m_SkillInfo;

	[DisplayName( "衣装名ラベル" )]
	[SerializeField]
	[EndGroup]
	private UILabel m_DressNameLabel;

	[BeginGroup( "必要アイテム情報" )]
	[DisplayName( "必要素材タイトル" )]
	[SerializeField]
	private UILabel m_MaterialTitleLabel;

	[DisplayName( "素材名ポップアップ(link)" )]
	[SerializeField]
	private PartyEvolveMaterialNamePopup m_MaterialNamePopup;

	[DisplayName( "素材アイテム表示グリッド" )]
	[SerializeField]
	private UIGrid m_MaterialGrid;

	[DisplayName( "素材アイテムアイコン数" )]
	[SerializeField]
	private int m_MaxMaterialItemNum;

	[DisplayName( "費用Textラベル" )]
	[SerializeField]
	private UILabel m_CostTextLabel;
	
	[DisplayName( "費用ラベル" )]
	[SerializeField]
	private UILabel m_CostLabel;
	
	[DisplayName( "注意文ラベル" )]
	[SerializeField]
	[EndGroup]
	private UILabel m_AttentionLabel;
	
	/// <summary>
	/// Each slot is filled in OnCreateaMaterialItemIcon at the index given by its link prefab's
	/// Number. SetData reads every index from 0 to m_MaxMaterialItemNum - 1, so each of those slots
	/// must have been created first.
	/// </summary>
	private CmnItemListDisplayListItem[] m_MaterialItemIconList;

	// 進化後決定ボタン
	private CmnDialogButton m_DecideButton;

	// 進化元装備データ
	private EquipData m_BaseEquip;


	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="_base">進化元の装備データ</param>
	public void SetData( EquipData _base )
	{
		// 基本情報
		m_BaseEquip = _base;

		/* 進化後の情報を作る */
		EquipInventoryData clone_data = m_BaseEquip.InventoryData.Clone();			// InventoryDataはクラス
		// Replacing only item_id with the base master's evolve_to makes the EquipData built next
		// describe the evolved equipment, while it keeps the base's inventory values such as skill
		// level.
		clone_data.item_id = m_BaseEquip.Master.evolve_to;

		EquipData afterEquip = new EquipData( clone_data, false );
		// スキル情報を瞬く上で必要
		afterEquip.Unit = m_BaseEquip.Unit;

		// 名前
		if( m_NameLabel != null )
		{
			m_NameLabel.SafeText( afterEquip.Master.name );
		}

		// アイコン
		if( m_ItemIcon != null )
		{
			m_ItemIcon.SetData( afterEquip );
		}

		// スキル
		if( m_SkillInfo != null )
		{
			// 進化後の装備マスタを基本スキルとして、進化前の装備のスキルレベルを表示
			m_SkillInfo.SetData( afterEquip.Master, _base.InventoryData.skill_level );
		}

		// 衣装
		if( m_DressNameLabel != null )
		{
			m_DressNameLabel.SafeText( afterEquip.Master.dress_name );
		}

		// 必要素材
		if( m_MaterialTitleLabel != null )
		{
			m_MaterialTitleLabel.SafeText( TextData.GetText( 81100 ) );
		}

		// アイテムの名前
		if( m_MaterialNamePopup != null )
		{
			m_MaterialNamePopup.Close();
		}


		// 進化素材のアイテムたち
		EvolveMaterialGroupMaster[] materalGroups = MasterDataManager.GetEvolveMaterialGroupMasterList( m_BaseEquip.Master.evolve_material_group_id ).ToArray();
		// The loop runs over the icon slots, not over the materials. Slots past the group's length
		// are hidden, and materials past m_MaxMaterialItemNum are never shown. For example, 3
		// materials and 5 slots fill slots 0 to 2 and hide slots 3 and 4.
		for( int i = 0; i < m_MaxMaterialItemNum; i++ )
		{
			// 装備がある
			if( i < materalGroups.Length )
			{
				// 素材
				m_MaterialItemIconList[ i ].gameObject.SafeActive( true );
				
				ItemMaster item_master = MasterDataManager.GetItemMaster( materalGroups[ i ].item_id );

				int own_num = 0;
				ItemData item_data = PartyScene.Param.GetItemData( materalGroups[ i ].item_id );
				if( item_data != null )
				{
					// The owned count is capped at 9999 for both the text and the shortage test.
					// With 12000 owned, the text shows 9999, which still meets any requirement up
					// to 9999.
					own_num = System.Math.Min( item_data.num, 9999 );
				}

				// Text 81101 is formatted with the owned count first and the required count
				// second.
				string count_text = TextData.GetText( 81101, own_num, materalGroups[ i ].item_num );
				// The mask is hidden before the shortage test so that a slot reused from an
				// earlier SetData call does not keep its mask once enough is owned.
				m_MaterialItemIconList[ i ].MaskBase.SafeActive( false );

				// Owning 2 of a required 5 takes this branch and gets the color tag and the empty
				// mask. Owning 5 of 5 skips it.
				if( own_num < materalGroups[ i ].item_num )
				{
					// Prepends a color tag in NGUI's bracket format to the count text.
					count_text = "[FF67AAFF]" + count_text;

					m_MaterialItemIconList[ i ].MaskBase.SafeActive( true );
					m_MaterialItemIconList[ i ].MaskLabel.SafeText( string.Empty );
				}
				
				m_MaterialItemIconList[ i ].SetData( item_master, count_text, OnPressMaterialItemIcon, OnReleaseMaterialItemIcon );
			}
			// ない
			else
			{
				m_MaterialItemIconList[ i ].gameObject.SafeActive( false );
			}
		}

		if( m_MaterialGrid != null )
		{
			// The grid is enabled and repositioned after the slots are shown or hidden, so its
			// layout matches the slots now active.
			m_MaterialGrid.enabled = true;
			m_MaterialGrid.Reposition();
		}


		// 標準装備費用
		if( m_CostTextLabel != null )
		{
			m_CostTextLabel.SafeText( TextData.GetText( 81207 ) );
		}

		// 標準装備費用の値
		if( m_CostLabel != null )
		{
			m_CostLabel.SafeText( m_BaseEquip.Master.evolve_cost_money.ToString() );
		}

		// 注意文
		EquipEvolveError error = m_BaseEquip.CheckEvolveCondition( PartyScene.Param.item_list );
		// The label is hidden first, so it becomes visible only when the evolve check returns a
		// non-OK value.
		if( m_AttentionLabel != null )
		{
			m_AttentionLabel.gameObject.SafeActive( false );
		}

		// The error value is treated as a set of flags, and each reason whose flag is present is
		// appended in a fixed order: level, material, cost.
		if( error != EquipEvolveError.OK )
		{
			string error_text = string.Empty;
			// If the level and cost flags are both set, the result is text 81103, then separator
			// 81106, then text 81105.
			error_text = CheckAndAddErrorReasonText( error, EquipEvolveError.NG_LEVEL_SHORTAGE, error_text, TextData.GetText( 81103 ) );
			error_text = CheckAndAddErrorReasonText( error, EquipEvolveError.NG_MATERIAL_SHORTAGE, error_text, TextData.GetText( 81104 ) );
			error_text = CheckAndAddErrorReasonText( error, EquipEvolveError.NG_COST_SHORTAGE, error_text, TextData.GetText( 81105 ) );

			// The joined reasons are passed into text 81107 together with
			// TextData.DefaultAssetName.
			m_AttentionLabel.SafeText( TextData.GetText( 81107, TextData.DefaultAssetName, error_text ) );
			m_AttentionLabel.gameObject.SafeActive( true );


		}

		// 進化後決定ボタン
		SetDecideButtonStatu( error == EquipEvolveError.OK );
	}

	/// <summary>
	/// エラー理由を結合して返す
	/// </summary>
	/// <returns>The and add error reason text.</returns>
	/// <param name="_flags">理由フラグ</param>
	/// <param name="_error">追加したい理由</param>
	/// <param name="_base_text">結合先</param>
	/// <param name="_error_text">理由テキスト</param>
	private string CheckAndAddErrorReasonText( EquipEvolveError _flags, EquipEvolveError _error, string _base_text, string _error_text )
	{
		// True only when every bit of _error is present in _flags. For a single-bit reason, this
		// means that reason is set.
		if( ( _flags & _error ) == _error )
		{
			// フラグあり
			if( _base_text != string.Empty )
			{
				// The separator is added only when text already exists, so the first reason gets
				// no leading separator.
				_base_text += TextData.GetText( 81106 );
			}

			return _base_text + _error_text;
		}
		// フラグなし
		else
		{
			return _base_text;
		}
	}



	#region 各コンポーネント生成時
	/// <summary>
	/// アイテムアイコン「アイテムアイコン」
	/// </summary>
	public void OnCreateaItemIcon( LinkPrefab linkPrefab, GameObject create )
	{
		m_ItemIcon = create.GetComponent<CmnItemIcon>();
	}



	/// <summary>
	/// アイテムアイコン「素材アイテムアイコン」
	/// </summary>
	public void OnCreateaMaterialItemIcon( LinkPrefab linkPrefab, GameObject create )
	{
		// メモリの確保
		if( m_MaterialItemIconList == null )
		{
			// The array is sized from m_MaxMaterialItemNum when the first slot is created, so each
			// later prefab's Number has to stay below that count.
			m_MaterialItemIconList = new CmnItemListDisplayListItem[ m_MaxMaterialItemNum ];
		}
		
		// 設定
		CmnItemListDisplayListItem material_item = create.GetComponent<CmnItemListDisplayListItem>();
		if( material_item != null )
		{
			// A created object without a CmnItemListDisplayListItem component leaves its slot
			// unset.
			m_MaterialItemIconList[ linkPrefab.Number ] = material_item;
		}
	}


	/// <summary>
	/// アイテム名「素材名」
	/// </summary>
	public void OnPressMaterialItemIcon( CmnItemListDisplayListItem _material )
	{
		if( m_MaterialNamePopup != null )
		{
			// The popup places itself using this icon's local x position.
			m_MaterialNamePopup.Open( _material );
		}
	}


	/// <summary>
	/// アイテム名を離したときに呼ばれる
	/// </summary>
	public void OnReleaseMaterialItemIcon( CmnItemListDisplayListItem _material )
	{
		if( m_MaterialNamePopup != null )
		{
			m_MaterialNamePopup.Close();
		}
	}



	private void OnCreateDecideButton( LinkPrefab linkPrefab, GameObject create )
	{
		if( m_DecideButton == null )
		{
			// Only the first button found is kept. Later calls only apply the label and the
			// Positive category again.
			m_DecideButton = create.GetComponent<CmnDialogButton>();
		}

		m_DecideButton.Label = TextData.GetText( 81102 );
		m_DecideButton.Category = DialogButtonCategory.Positive;
	}


	/// <summary>
	/// ボタンのステータスを変更する
	/// </summary>
	private void SetDecideButtonStatu( bool _enable )
	{
		// SetData calls this after the evolve check, so the Positive category set at creation
		// turns to Disable when any error flag is present.
		m_DecideButton.Category = _enable ? DialogButtonCategory.Positive : DialogButtonCategory.Disable;
	}


	/// <summary>
	/// 決定ボタンのコールバック
	/// </summary>
	public void OnClickDecideButton()
	{
		// 進化確認ダイアログ
		AppSceneBase.OpenDialog( (int)PartyScene.MenuType.EquipEvolveConfirm );
	}
	#endregion



	/// <summary>
	/// 素材名ポップアップ「素材名ポップアップ」
	/// </summary>
	public void OnCreateEvloveMaterialNamePopup( LinkPrefab linkPrefab, GameObject create )
	{
		// SetData closes this popup, and the press and release handlers open and close it.
		m_MaterialNamePopup = create.GetComponent<PartyEvolveMaterialNamePopup>();
	}
}
