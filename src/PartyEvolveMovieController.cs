/*
 * Runs the evolve animation screen. SetData shows the base equipment's icon and its material
 * icons. An animation event, ChangeIcon, swaps the icon to the evolved equipment. Either a tap
 * while input is not locked or the EndAnimation event calls Finish, which opens the result menu
 * only once for each SetData call. The OnCreate callbacks must have stored the icons before
 * SetData runs, or SetData leaves them unset.
 */
using UnityEngine;
using VelveRix;

public class PartyEvolveMovieController : AppMenuBase
{
	// 進化素材アイテムアイコンの数
	[DisplayName( "素材装備アイコン" )]
	[SerializeField]
	private int m_MaxMaterialIconNum;
	
	private CmnItemIcon m_BaseEquipIcon;
	private CmnItemIcon[] m_MaterialEquipIconList;

	// 終了処理が呼ばれた
	private bool m_IsFinish;

	// 進化元装備
	private EquipData m_BeforeEquip;
	// 進化後装備
	private EquipData m_AfterEquip;

	public void SetData( EquipData _before, EquipData _after )
	{
		// Cleared here so that Finish can open the result menu again after the screen is set up
		// anew.
		m_IsFinish = false;

		m_BeforeEquip = _before;
		m_AfterEquip = _after;

		if( m_BaseEquipIcon != null )
		{
			m_BaseEquipIcon.SetData( ( ItemMaster )m_BeforeEquip.Master );
		}

		// 素材アイテムの設定
		if( m_MaterialEquipIconList != null && m_MaterialEquipIconList.Length != 0 )
		{
			EvolveMaterialGroupMaster[] materalGroups = MasterDataManager.GetEvolveMaterialGroupMasterList( m_BeforeEquip.Master.evolve_material_group_id ).ToArray();
			// Slots past the number of materials are hidden, and materials past the slot count are
			// not shown.
			for( int i = 0; i < m_MaterialEquipIconList.Length; i++ )
			{
				if( i < materalGroups.Length )
				{
					ItemMaster item_master = MasterDataManager.GetItemMaster( materalGroups[ i ].item_id );
					m_MaterialEquipIconList[ i ].SetData( item_master );
					m_MaterialEquipIconList[ i ].gameObject.SafeActive( true );
				}
				else
				{
					m_MaterialEquipIconList[ i ].gameObject.SafeActive( false );
				}
			}
		}
	}


	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	public void Update()
	{
		if( DWInput.IsInputLock == false )
		{
			// A tap on any frame skips the rest of the animation.
			if( Input.GetMouseButtonDown( 0 ) )
			{
				Finish();	
			}
		}
	}


	private void Finish()
	{
		// 一度だけ呼ばせる
		if( m_IsFinish == true )
		{
			return;
		}

		// The flag is set before opening the menu, so a tap and the EndAnimation event can never
		// both open the result menu.
		m_IsFinish = true;
		AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipEvolveMovieResult, true, false, false );
	}

	#region 各イベントコンポーネント用
	/// <summary>
	/// イベント「アイコン切り替え」
	/// </summary>
	public void ChangeIcon()
	{
		if( m_BaseEquipIcon != null && m_AfterEquip != null )
		{
			m_BaseEquipIcon.SetData( ( ItemMaster )m_AfterEquip.Master );
		}
	}
	
	
	/// <summary>
	/// イベント「終了時」
	/// </summary>
	public void EndAnimation()
	{
		// 強制クローズ
		Finish();
	}
	#endregion


	#region 各コンポーネント生成時
	/// <summary>
	/// アイテムアイコン「アイテムアイコン」
	/// </summary>
	public void OnCreateaItemIcon( LinkPrefab linkPrefab, GameObject create )
	{
		m_BaseEquipIcon = create.GetComponent<CmnItemIcon>();
	}

	/// <summary>
	/// アイテムアイコン「素材アイテムアイコン」
	/// </summary>
	public void OnCreateaMaterialItemIcon( LinkPrefab linkPrefab, GameObject create )
	{
		// メモリの確保
		if( m_MaterialEquipIconList == null )
		{
			// The array is sized when the first material icon is created, so each prefab's Number
			// must be below m_MaxMaterialIconNum.
			m_MaterialEquipIconList = new CmnItemIcon[ m_MaxMaterialIconNum ];
		}

		// 設定
		CmnItemIcon material_item = create.GetComponent<CmnItemIcon>();
		if( material_item != null )
		{
			m_MaterialEquipIconList[ linkPrefab.Number ] = material_item;
		}
	}
	#endregion
}
