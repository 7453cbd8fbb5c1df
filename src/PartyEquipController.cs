/*
 * Shows one unit's equipment screen and sends equipment changes to the server. SetData stores the
 * unit and redraws every part from it. Slot taps and long presses pass a category or an item to
 * other menus through PartyScene.Param before opening them. Each server callback (main equipment
 * switch, remove all, auto equip, dress fix) updates the local UnitData, recalculates parameters
 * where needed, and calls SetData again to redraw. The other handlers read m_UnitData without a
 * null check, so SetData must run first.
 */
using UnityEngine;
using System.Collections;
using VelveRix;

/// @brief 装備メニュー用コントローラー
public class PartyEquipController : AppMenuBase
{
	/// <summary>
	/// Every serialized reference is null-checked before use, so any one may be left unassigned.
	/// The exception is the elements of m_EquipInfoList.
	/// </summary>
	[SerializeField][DisplayName("キャラクタ名ラベル")][BeginGroup("ユニット情報")]
	private UILabel m_UnitNameLabel = null; // キャラクタ名ラベル
	
	[SerializeField][DisplayName("ユニットアイコン(Link)")]
	private CmnUnitIcon m_UnitIcon = null; // ユニットアイコン
	
	[SerializeField][DisplayName("レベルラベル")]
	private UILabel m_LevelLabel = null; // レベルラベル
	
	[SerializeField][DisplayName("キャラタイプ")]
	private UILabel m_TypeLabel = null; // キャラタイプ
	
	[SerializeField][DisplayName("パラメータ表示")][EndGroup]
	private CmnParamDisplay m_ParamDisp = null; // パラメータ表示

	[SerializeField][DisplayName("装備情報")][BeginGroup("装備情報")]
	private EquipInfoGroup[] m_EquipInfoList = null; //装備情報

	[SerializeField][DisplayName("衣装名ラベル")]
	private UILabel m_DressNameLabel = null; // 衣装名ラベル
	
	[SerializeField][DisplayName("衣装固定ボタン(Link)")][EndGroup]
	private CmnDialogButton m_DressFixButton = null; // 外見更新ボタン

	[SerializeField][DisplayName("スキル情報")][BeginGroup("スキル情報")][EndGroup]
	private CmnSkillInfoDisplay m_SkillInfoDisp = null; // スキル情報

	[SerializeField][DisplayName("現在装備ラベル")]
	private UILabel m_CurrentEquipTitleLabel = null; // 現在装備ラベル
	
	/// <summary>
	/// Assigned only by SetData. The server callbacks pass it back into SetData to redraw after
	/// changing it.
	/// </summary>
	UnitData m_UnitData; // 対象ユニットデータ

	/// @brief データ設定
	public void SetData( UnitData _unit )
	{
		m_UnitData = _unit;

		// ユニット名
		if( m_UnitNameLabel != null )
		{
			m_UnitNameLabel.SafeText( m_UnitData.Master.name );
		}

		// ユニットアイコン
		if( m_UnitIcon != null )
		{
			m_UnitIcon.SetData( m_UnitData, UnitViewType.ICON, false );
			m_UnitIcon.SetColliderEnable( false );
		}

		// レベル
		if( m_LevelLabel != null )
		{
			m_LevelLabel.SafeText( AppUtil.GetLevelText( m_UnitData.Level, m_UnitData.LevelMax ) );
		}

		// タイプ
		if( m_TypeLabel != null )
		{
			m_TypeLabel.SafeText( AppUtil.GetResonanceTypeName( m_UnitData.Master.resonance_type ) );
		}

		// パラメータ
		if( m_ParamDisp != null )
		{
			m_ParamDisp.SetData( m_UnitData );
		}

		// 装備
		if( m_EquipInfoList != null )
		{
			// Rows 0, 1 and 2 are indexed directly, so the array needs at least three elements.
			// Each row gets the unit's main equipment category along with its own category.
			m_EquipInfoList[0].SetData( m_UnitData.Weapon, 501, m_UnitData.MainEquipCategory );
			m_EquipInfoList[1].SetData( m_UnitData.Protector, 502, m_UnitData.MainEquipCategory );
			m_EquipInfoList[2].SetData( m_UnitData.Accessory, 503, m_UnitData.MainEquipCategory );
		}

		// 衣装名
		SetDressName();

		// 衣装固定ボタン
		SetDressFixButtonState();

		// スキル情報
		if( m_SkillInfoDisp != null )
		{
			m_SkillInfoDisp.SetData( m_UnitData );
		}

		// 現在装備羅列
		if( m_CurrentEquipTitleLabel != null )
		{
			m_CurrentEquipTitleLabel.SafeText( TextData.GetText( 80701 ) );
		}
	}

	/// @brief 武器アイコンを選択
	public void SelectWeaponIcon()
	{
		// 501, 502 and 503 are the weapon, protector and accessory categories, matching the
		// RemoveEquip calls below.
		SelectCategory( 501 );
	}
	
	/// @brief 防具アイコンを選択
	public void SelectProtectorIcon()
	{
		SelectCategory( 502 );
	}
	
	/// @brief アクセサリーアイコンを選択
	public void SelectAccessoryIcon()
	{
		SelectCategory( 503 );
	}

	/// @brief カテゴリで対象装備を選択
	public void SelectCategory( int _category )
	{
		// The chosen category travels to the opened menu through shared scene parameters, so it
		// must be stored before OpenMenu.
		PartyScene.Param.select_category = _category;
		AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipSelect , true );
	}

	/// @brief 武器アイコン（の付近）を長押し
	public void LongPressWeaponIcon()
	{
		LongPressEquipIcon( m_UnitData.Weapon );
	}
	
	/// @brief 防具アイコン（の付近）を長押し
	public void LongPressProtectorIcon()
	{
		LongPressEquipIcon( m_UnitData.Protector );
	}
	
	/// @brief アクセサリーアイコン（の付近）を長押し
	public void LongPressAccessoryIcon()
	{
		LongPressEquipIcon( m_UnitData.Accessory );
	}

	/// @brief 装備を長押し
	public void LongPressEquipIcon( EquipData _equip = null )
	{
		// A missing item or a default item opens no dialog.
		if( _equip == null )
		{
			return;
		}
		
		if( _equip.IsDefault )
		{
			return;
		}
		
		// The dialog takes its item from detail_equip, so this is assigned before opening it.
		PartyScene.Param.detail_equip = _equip;
		AppSceneBase.OpenDialog( (int)PartyScene.MenuType.EquipInfo );
	}

	/// @brief 「外見切り替え」リスト項目が生成された際に呼ばれるコールバック
	public void OnCreateSwitchButton( LinkPrefab linkPrefab, GameObject create )
	{
		CmnDialogButton btn = create.GetComponent<CmnDialogButton>();
		btn.Label = TextData.GetText( 80702 );
	}

	/// @brief 「外見切り替え」ボタンを押した際に呼ばれるコールバック
	public void OnClickSwitchButton()
	{
		StartCoroutine( RequestSwitchMainEquip() );
	}

	/// @brief メイン装備を切り替える通信処理
	IEnumerator RequestSwitchMainEquip()
	{
		RequestData_UnitChangeMainEquip req = new RequestData_UnitChangeMainEquip();
		req.unit_slot_no = m_UnitData.InventoryData.slot_no;
		// 現在が武器なら防具を、防具なら武器を指定
		req.category = ( m_UnitData.MainEquipCategory == 501 ) ? 502 : 501;
		// The coroutine waits on the request. Local data changes only inside the response
		// delegate.
		yield return AppHttpRequest.Send<ResponseData_UnitChangeMainEquip>(
			APINames.UNIT_CHANGEMAINEQUIP,
			req,
			delegate( ResponseData_UnitChangeMainEquip response )
			{
				// 受け取ったデータをローカルに反映
				m_UnitData.ChangeMainEquipCategory( req.category );
				// Parameters are recalculated before SetData so the parameter display shows
				// post-change values.
				PartyScene.Param.CalcParamsAll();

				// 表示を更新
				SetData( m_UnitData );
			}
		);
	}

	/// @brief 「すべて外す」リスト項目が生成された際に呼ばれるコールバック
	public void OnCreateAllRemoveButton( LinkPrefab linkPrefab, GameObject create )
	{
		CmnDialogButton btn = create.GetComponent<CmnDialogButton>();
		btn.Label = TextData.GetText( 80703 );
	}

	/// @brief 「すべて外す」ボタンを押した際に呼ばれるコールバック
	public void OnClickAllRemoveButton()
	{
		StartCoroutine( RequestAllRemove() );
	}

	/// @brief 装備をすべて外す通信処理
	IEnumerator RequestAllRemove()
	{
		// すべて外す
		RequestData_EquipChange req = new RequestData_EquipChange();
		req.unit_slot_no = m_UnitData.InventoryData.slot_no;
		// The request sends three zero slot numbers. The response then clears the three categories
		// locally.
		req.equip_slot_list = new int[3]{ 0, 0, 0 };
		yield return AppHttpRequest.Send<ResponseData_EquipChange>(
			APINames.EQUIP_CHANGE,
			req,
			delegate( ResponseData_EquipChange response )
			{
				// 受け取ったデータをローカルに反映
				m_UnitData.RemoveEquip( 501 ); // 武器
				// Each call clears one category, and all three are cleared before parameters are
				// recalculated.
				m_UnitData.RemoveEquip( 502 ); // 防具
				m_UnitData.RemoveEquip( 503 ); // アクセサリー
				// Same order as the other callbacks: update data, recalculate, then redraw.
				PartyScene.Param.CalcParamsAll();

				// 表示を更新
				SetData( m_UnitData );
			}
		);
	}

	/// @brief 「おまかせ装備」リスト項目が生成された際に呼ばれるコールバック
	public void OnCreateAutoButton( LinkPrefab linkPrefab, GameObject create )
	{
		CmnDialogButton btn = create.GetComponent<CmnDialogButton>();
		btn.Label = TextData.GetText( 80704 );
	}

	/// @brief 「おまかせ装備」ボタンを押した際に呼ばれるコールバック
	public void OnClickAutoButton()
	{
		StartCoroutine( RequestAutoEquip() );
	}
	
	/// @brief 「おまかせ装備」通信処理
	IEnumerator RequestAutoEquip()
	{
		// 計算
		EquipData[] _equip_list = GetAutoEquipList();

		// 通信パラメータ作成
		System.Collections.Generic.List<int> tmp_list = new System.Collections.Generic.List<int>();
		// Categories with no candidate are null and are skipped, as are items without inventory
		// data. The list can therefore be shorter than three. For example, if only a weapon was
		// found, one slot number is sent.
		foreach( EquipData _equip in _equip_list )
		{
			if( _equip == null )
			{
				continue;
			}
			if( _equip.InventoryData == null )
			{
				continue;
			}
			tmp_list.Add( _equip.InventoryData.slot_no );
		}

		// おまかせ装備
		RequestData_EquipChange req = new RequestData_EquipChange();
		req.unit_slot_no = m_UnitData.InventoryData.slot_no;
		// Slot numbers follow the order weapon, protector, accessory, minus the skipped entries.
		req.equip_slot_list = tmp_list.ToArray();
		yield return AppHttpRequest.Send<ResponseData_EquipChange>(
			APINames.EQUIP_CHANGE,
			req,
			delegate( ResponseData_EquipChange response )
			{
				// 受け取ったデータをローカルに反映
				foreach( EquipData tmp_equip in _equip_list )
				{
					// This uses the same skip rules as the request list, so only the items that
					// were sent are applied locally.
					if( tmp_equip == null )
					{
						continue;
					}
					if( tmp_equip.InventoryData == null )
					{
						continue;
					}
					
					// 今装備している装備
					m_UnitData.RemoveEquip( tmp_equip.Master.category );
					
					// 対象装備が別のキャラに装備されていた場合を考慮
					if( tmp_equip.InventoryData.unit_slot_no != 0 )
					{
						// Takes the item off the unit whose slot number it records. If that is
						// this unit, this repeats the removal just done above.
						PartyScene.Param.GetUnitData( tmp_equip.InventoryData.unit_slot_no ).RemoveEquip( tmp_equip.Master.category );
					}
					
					// The item goes into the slot named by its own master category.
					m_UnitData.SetEquipData( tmp_equip.Master.category, tmp_equip, true );
				}
				// Recalculation covers every unit, since other units may have lost items.
				PartyScene.Param.CalcParamsAll();
				
				// 表示を更新
				SetData( m_UnitData );
			}
		);
	}

	/// @brief おまかせ装備計算
	EquipData[] GetAutoEquipList()
	{
		// 0:武器, 1:防具, 2:アクセサリー
		EquipData[] tmp_list = new EquipData[3];

		// Selects, for each category, the item with the highest Evaluation among items that are
		// either unequipped or already on this unit, and whose equip_category appears in the
		// unit's EquipCategoryMaster. The comparison is strict, so ties keep the earlier item. For
		// example, weapons with Evaluation 40, 70 and 70 yield the first 70.
		foreach( EquipData _equip in PartyScene.Param.equip_list )
		{
			// 表示カテゴリ
			int equip_index = -1;
			// Categories other than 501–503 leave the index at -1 and are skipped.
			if( _equip.Master.category == 501 ) { equip_index = 0; }
			if( _equip.Master.category == 502 ) { equip_index = 1; }
			if( _equip.Master.category == 503 ) { equip_index = 2; }
			if( equip_index < 0 ) { continue; }
			
			// 別ユニットに装備されていたらスキップ、自ユニットに装備されていれば装備対象になる
			if( _equip.InventoryData.unit_slot_no != 0 && _equip.InventoryData.unit_slot_no != m_UnitData.InventoryData.slot_no )
			{
				// Items worn by another unit are never candidates.
				continue;
			}
			
			// ユニットの装備条件に合致しているか確認
			if( !System.Array.Exists( m_UnitData.EquipCategoryMaster, x => x.equip_category == _equip.Master.equip_category ) )
			{
				// Items the unit cannot equip are skipped.
				continue;
			}

			// 装備決定
			if( tmp_list[equip_index] == null )
			{
				// The first candidate fills an empty slot. Later ones replace it only with a
				// higher Evaluation.
				tmp_list[equip_index] = _equip;
			}
			else if( _equip.Evaluation > tmp_list[equip_index].Evaluation )
			{
				tmp_list[equip_index] = _equip;
			}
		}

		// An entry stays null when its category had no candidate.
		return tmp_list;
	}

	/// @brief 衣装名設定
	void SetDressName()
	{
		if( m_DressNameLabel != null )
		{
			// Redrawn on every SetData, so dress changes made through the callbacks are reflected
			// here.
			m_DressNameLabel.SafeText( m_UnitData.DressName );
		}
	}

	/// @brief 衣装固定ボタンの状態を設定
	void SetDressFixButtonState()
	{
		if( m_DressFixButton != null )
		{
			// 固定状態
			if( m_UnitData.InventoryData.is_dress_fixed )
			{
				// A fixed dress always shows this label with the Neutral category.
				m_DressFixButton.Label = TextData.GetText( 80706 );
				m_DressFixButton.Category = DialogButtonCategory.Neutral;
			}
			// 非固定状態
			else
			{
				m_DressFixButton.Label = TextData.GetText( 80705 );
				// Disable marks the unfixed state when no dress equipment exists; Positive is used
				// when there is one.
				m_DressFixButton.Category = m_UnitData.DressEquipMaster == null ? DialogButtonCategory.Disable : DialogButtonCategory.Positive;
			}
		}
	}
	
	/// @brief 「衣装固定」リスト項目が生成された際に呼ばれるコールバック
	public void OnCreateDressFixButton( LinkPrefab linkPrefab, GameObject create )
	{
		// Replaces the serialized button with the created one. SetDressFixButtonState then styles
		// whichever button is current.
		m_DressFixButton = create.GetComponent< CmnDialogButton >();
	}

	/// @brief 「衣装固定」ボタンを押した際に呼ばれるコールバック
	public void OnClickDressFixButton()
	{
		// 衣装更新フラグを設定する
		RequestData_EquipRegularDressUpdate req = new RequestData_EquipRegularDressUpdate();
		req.unit_slot_no = m_UnitData.InventoryData.slot_no;
		// Requests the opposite of the current fixed flag.
		req.is_set = !m_UnitData.InventoryData.is_dress_fixed;
		AppHttpRequest.Send<ResponseData_EquipRegularDressUpdate>(
			APINames.EQUIP_REGULARDRESSUPDATE,
			req,
			delegate( ResponseData_EquipRegularDressUpdate response )
			{
				// 受け取ったデータをローカルに反映
				m_UnitData.InventoryData.is_dress_fixed = req.is_set;
				// Fixing records the main equipment's item id, and releasing stores 0. Both happen
				// only after the response arrives.
				if( m_UnitData.InventoryData.is_dress_fixed )
				{
					// 固定するアイテム設定
					m_UnitData.InventoryData.dress_fix_item_id = m_UnitData.MainEquip.Master.item_id;
				}
				else
				{
					// 固定解除なら0
					m_UnitData.InventoryData.dress_fix_item_id = 0;
				}

				// 表示を更新
				SetData( m_UnitData );
			}
		);
	}
	
	/// @brief 「ユニットアイコン」リスト項目が生成された際に呼ばれるコールバック
	public void OnCreateUnitIcon( LinkPrefab linkPrefab, GameObject create )
	{
		// Searches the created object's children as well, so the icon may sit below the prefab
		// root.
		m_UnitIcon = create.GetComponentInChildren<CmnUnitIcon>();
	}

	/// @brief 装備情報グループ
	[System.Serializable]
	class EquipInfoGroup
	{
		/// <summary>
		/// One equipment row: a general equipment display plus an object that shows the equipment
		/// level.
		/// </summary>
		[SerializeField][DisplayName("汎用装備情報")]
		CmnEquipInfoDisplay m_EquipInfo = null; // 装備情報

		[SerializeField][DisplayName("レベルオブジェクト")]
		GameObject m_LevelBaseObject = null; // 装備レベルのベースオブジェクト
		
		/// @brief データ設定
		public void SetData( EquipData _equip, int _disp_equip_category, int _main_equip_category = 0 )
		{
			if( m_EquipInfo != null )
			{
				// Category and main category are passed through unchanged.
				m_EquipInfo.SetData( _equip, _disp_equip_category, _main_equip_category );
			}
			
			// The level object is active only when the slot holds an item, and hidden for null.
			if( m_LevelBaseObject != null )
			{
				// レベルは装備中なら表示、非装備中は非表示
				m_LevelBaseObject.SafeActive( _equip != null );
			}
		}
	}
}
