using UnityEngine;

public class BattleTutorialTrigger : DWBehaviour
{
    private BattleManager	m_Battle;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="battle">バトル管理インスタンス</param>
	public void SetData( BattleManager battle )
	{
		m_Battle = battle;
	}

	/// <summary>
	/// プレイヤーキャラボタンを押されるとき.
	/// Raises the button click event.
	/// </summary>
	public void OnButtonClick()
	{
		// Only acts in tutorial mode, and only when skill slot 0 passes CheckSkillShot; otherwise
		// the click is ignored.
		if(m_Battle.battleMode == BattleManager.EBattleMode.eTutorial)
		{
			//スキル１のチュートリアルは処理を挿む
			if(m_Battle.m_PlayerManager.CheckSkillShot(0) == true)
			{
	            m_Battle.RunSkill( 0 );
			}
		}
	}

	public void OnPress()
	{
	}
	
}
