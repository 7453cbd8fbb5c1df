/*
 * Top menu offering equipment reinforcement and evolution. SetData labels m_ButtonNum buttons,
 * then opens the power-up sub-tutorial once the main tutorial is finished and that sub-tutorial is
 * not yet cleared. The two click handlers open the matching menus.
 */
using UnityEngine;
using VelveRix;

/// @brief 装備強化進化メニュー用コントローラー
public class PartyEquipReinforceEvolveTopController : AppMenuBase
{
	[SerializeField][DisplayName("ボタングループリスト(Link)")]
	private CmnButtonMenuDisplay[] m_ButtonList; // ボタングループリスト

	[SerializeField][DisplayName("ボタングループリスト")]
	private int m_ButtonNum = 2; // ボタングループリスト

	[SerializeField][DisplayName("スプライト名リスト")]
	private string[] m_SpriteNameList; // スプライト名リスト

	public void SetData()
	{	
		// 強化・進化
		for( int i = 0; i < m_ButtonNum; ++i )
		{
			if ( m_ButtonList[i] != null )
			{
				// Button i uses sprite name i and text 80030 + i, so m_SpriteNameList needs
				// m_ButtonNum entries.
				m_ButtonList[i].SetData( m_SpriteNameList[i],
				                         TextData.GetText( 80030 + i ) );
			}
		}
	
		TutorialManager.Initialize(RuntimeData.UserID);
		if ( TutorialManager.IsFinished () && !TutorialManager.IsClearSubTutorial (SubTutorialType.EQUIP_POWER_UP_TOP))
		{
			AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(SubTutorialType.EQUIP_POWER_UP_TOP);
		}
	}

	/// @brief 強化ボタンを押した際に呼ばれるコールバック
	public void OnClickEquipReinforce()
	{
		// メニュー遷移
		AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipReinforce , true );
	}

	/// @brief 進化ボタンを押した際に呼ばれるコールバック
	public void OnClickEquipEvolve()
	{
		// メニュー遷移
		AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipEvolve , true );
	}

	/// @brief ボタングループリスト項目が生成された際に呼ばれるコールバック
	public void OnCreateButtonGroup( LinkPrefab linkPrefab, GameObject create )
	{
		// Reallocates when the length differs, dropping any earlier references.
		if( m_ButtonList == null || m_ButtonList.Length != m_ButtonNum )
		{
			m_ButtonList = new CmnButtonMenuDisplay[ m_ButtonNum ];
		}

		m_ButtonList[ linkPrefab.Number ] = create.GetComponent<CmnButtonMenuDisplay>();
	}
}
