/*
 * Fills the stage mission dialog for an unlocked stage and returns without changes for a locked
 * one. It sets the title, sorts the stage's missions and binds one mission to each content slot.
 * Clicking a mission stores it in QuestScene.Param and opens the mission detail menu.
 */
using UnityEngine;
using VelveRix;

public class QuestStageMissionDialog : AppDialogBase
{
    [SerializeField] [DisplayName("タイトルラベル")] UILabel m_TitleLabel = null;
    [SerializeField] [DisplayName("ミッションコンテンツ")] CmnMissionContentsDisplay[] m_ContentsList = null;

    public void SetData(StageData _stage)
    {
        if (!_stage.IsUnLock)
        {
            return;
        }

        if (m_TitleLabel != null)
        {
            m_TitleLabel.SafeText(TextData.GetText(40300));
        }

        if (m_ContentsList != null)
        {
            var item_num = m_ContentsList.Length;

            // ミッション情報取得
            var mission_list = _stage.MissionContentsList;
            if (mission_list != null)
            {
                // The missions are sorted in place by ContentsMissionType in ascending order, so
                // slot order follows mission type.
                System.Array.Sort(mission_list,
                                    (x, y) =>
                                    {
                                        return x.ContentsMissionType - y.ContentsMissionType;
                                    }
                                );
            }

            // Only as many slots as there are missions get data. With 3 slots and 5 missions,
            // three slots are filled; with 3 slots and 2 missions, slot 2 is left as it was.
            item_num = Mathf.Clamp(item_num, 0, (mission_list == null ? 0 : mission_list.Length));

            for (var i = 0; i < item_num; i++)
            {
                m_ContentsList[i].SetData(mission_list[i], OnClickItem);
            }
        }
    }

    public void OnClickItem(MissionData _mission)
    {
        // 該当するミッションのタブを開く
        QuestScene.Param.focus_mission = _mission;

        // ダイアログを開く
        AppSceneBase.OpenDialog((int)QuestScene.MenuType.StageMissionDetail);
    }
}
