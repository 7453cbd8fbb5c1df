/*
 * Opens the home screen's menus and dialogs for HomeScene: the top page, login bonus and helper
 * reward dialogs, a resume-or-retire prompt for an interrupted battle, and the closing tutorial
 * dialogs. Dialogs are parented under the current scene's UI panel when that scene is an
 * AppSceneBase, and each is shown with a fade-in from its creation callback. The two tutorial
 * methods form a chain: the reward dialog's completion opens the transfer code dialog, and its
 * confirmation records the finished tutorial and reloads Home.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// Home用メニューマネージャ
/// </summary>
public class HomeMenuManager : CommonMenuManager
{
    //--------------------------------------------------------------
    // ホーム
    //--------------------------------------------------------------

    // トップページを開く
    public void OpenHomeTop(ResponseData_HomeInit data)
    {
        // The data is handed to the controller before Open, so the top page is filled in before it
        // becomes visible.
        this.CreateMenu<HomeTopController>("Home_Top_01", (menu) =>
        {
            menu.SetData(data);
            this.Open(menu);
        });
    }

    //--------------------------------------------------------------
    // ログインボーナス
    //--------------------------------------------------------------

    // ログインボーナスを開く
    public void OpenLoginBonus(LoginBonusData data, int leader_item_id, string login_bonus_name = null)
    {
        // Stays null when the current scene is not an AppSceneBase, and the dialog is then created
        // without a scene panel as its parent.
        Transform parentTransform = null;
        AppSceneBase home = VelveRix.SceneManager.CurrentScene as AppSceneBase;
        if (null != home)
        {
            parentTransform = home.UIPanel.cachedTransform;
        }

        string prefabPath = AppUtil.GetHomePrefabPath("Home_LoginBonus_01");
        this.CreateDialogFromResource<HomeLoginBonusDialog>(prefabPath, parentTransform, (menu) =>
        {
            // leader_item_id and login_bonus_name are passed on unchanged. HomeScene passes 0 and
            // the row name for special bonuses, and the leader unit's item id without a name for
            // the regular bonus.
            menu.SetData(data, leader_item_id, login_bonus_name);
            this.OpenAtFadeIn(menu);
        }, false);
    }

    //--------------------------------------------------------------
    // ヘルパー報酬一覧
    //--------------------------------------------------------------

    // ヘルパー報酬一覧を開く
    public void OpenHelperRewardList(HelperRewardData helper_reward)
    {
        // Null entries in reward_list are skipped, so the dialog lists only the non-null rewards,
        // each converted to item data.
        List<CmnItemListItem.Data> item_list = new List<CmnItemListItem.Data>();
        foreach (var reward in helper_reward.reward_list)
        {
            if (reward != null)
            {
                CmnItemListItem.Data data = new CmnItemListItem.Data(reward.ConvertToItemData());
                item_list.Add(data);
            }
        }

        Transform parentTransform = null;
        AppSceneBase home = VelveRix.SceneManager.CurrentScene as AppSceneBase;
        if (null != home)
        {
            parentTransform = home.UIPanel.cachedTransform;
        }

        string prefabPath = AppUtil.GetCommonDialogPrefabPath("Common_ItemListDialog_01");
        this.CreateDialogFromResource<CommonItemListDialog>(prefabPath, parentTransform, (menu) =>
        {
            // The first text takes helper_reward.helper_count as its argument, and the dialog has
            // a single OK button.
            menu.SetData(item_list.ToArray(), TextData.GetText(110301, helper_reward.helper_count), TextData.GetText(110300), TextData.GetText(110302), DialogButtonStyle.OK, null);
            menu.SetButtonSE("SE_SE_0003");
            VelveRix.SEPlayer.Play("SE_SE_0015");
            this.OpenAtFadeIn(menu);
        }, false);
    }

    //--------------------------------------------------------------
    // バトル再開
    //--------------------------------------------------------------
    public void OpenBattleComebackDialog(int quest_type, int stage_id)
    {
        this.CreateCommonDialog((menu) =>
        {
            // 再開の確認
            menu.SetData
            (TextData.GetText(140401),
             TextData.GetText(140400),
             TextData.GetText(140402),
             TextData.GetText(140403),
             TextData.GetText(140404),
             (result) =>
             {
                 // 再開する
                 VelveRix.DialogManager.ClearReserve();
                 // Any result other than OK retires the battle, not just a cancel.
                 if (result == DialogResult.OK)
                 {
                     // Drops handlers waiting on the last dialog close, such as the balloon's
                     // deferred display, before the scene is left.
                     VelveRix.DialogManager.OnCloseFinishDialogLast = null;
                     BattleScene.BattleSceneParam param = new BattleScene.BattleSceneParam();
                     param.is_resume_battle = true;
                     AppSceneBase.ChangeScene("Battle", true, 0, param, false);
                 }
                 // 戦闘を終了する
                 else
                 {
                     RequestData_BattleRetire request = new RequestData_BattleRetire();
                     // The Quest scene change happens only inside the response callback, so the
                     // screen stays on Home until the retire request gets a response.
                     AppHttpRequest.Send<ResponseData_BattleRetire>(APINames.BATTLE_RETIRE, request, (response) =>
                     {
                         VelveRix.DialogManager.OnCloseFinishDialogLast = null;
                         QuestScene.QuestSceneParam param = new QuestScene.QuestSceneParam();
                         // quest_type comes from the interrupted battle, so the Quest scene opens
                         // on that quest type.
                         param.quest_type = quest_type;
                         AppSceneBase.ChangeScene("Quest", true, 0, param, false);
                     });
                 }
             }
            );
            this.OpenAtFadeIn(menu);
        }, "2D");
    }

    //--------------------------------------------------------------
    // チュートリアル
    //--------------------------------------------------------------
    // チュートリアル報酬ダイアログを開く
    public void OpenTutorialRewardDialog(System.Action next_step)
    {
        this.OpenSubTutorialDialog(new string[] { TextData.GetText(160400) }, new string[] { "00100_01" }, () => 
        {
            // The progress save runs as its own coroutine and is not awaited, so the transfer code
            // dialog opens in the same frame.
            StartCoroutine(TutorialManager.SaveProgress(MainTutorialProgress.TUTORIAL_REWARD, true));
            OpenTutorialTakeoveCodeDialog();
        });
    }

    // 引き継ぎコード発行ダイアログを開く
    public void OpenTutorialTakeoveCodeDialog()
    {
        this.OpenTransferCodeConfirmDialog(() =>
        {
            // OK押したらチュートリアル終わり
            StartCoroutine(TutorialManager.SaveProgress(MainTutorialProgress.FINISH, true));

            // The FINISH save coroutine is started but not awaited before Home is reloaded.
            AppSceneBase.ChangeScene("Home", false, 0, null, false);
        });
    }
}
