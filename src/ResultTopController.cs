/*
 * Runs the result screen in two phases. After the menu finishes opening, a coroutine plays each
 * entry of m_EffectList in turn and waits for each to stop before starting the next; a tap during
 * this phase only skips the effect that is playing. When all effects have ended, it shows the
 * touch label, enables the SNS button and sets m_IsEffectFinish, so the next tap opens the reward
 * and notice dialogs the result data calls for, in a fixed order. Once the last of those dialogs
 * closes, or at once if none opened, ChangeQuestScene chooses where to go. SetData resets the
 * effects and the finish flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// リザルトトップコントローラー
/// </summary>
public class ResultTopController : AppMenuBase
{
    // 演出リスト
    [SerializeField, DisplayName("演出リスト")]
    private ResultEffectBase[] m_EffectList = null;

    // 獲得報酬ラベル
    [SerializeField, DisplayName("獲得報酬ラベル")]
    private UILabel m_GetItemTitleLabel = null;

    // どこでもタッチラベル
    [SerializeField, DisplayName("タッチで次へラベル")]
    private UILabel m_TouchLabel = null;

    // 現在の演出
    private ResultEffectBase m_CurrentEffect = null;

    // SNSボタン
    private CmnDialogButton m_SNSButton = null;

    // 演出完了判定
    private bool m_IsEffectFinish = false;

    // リザルト報酬表示
    private bool m_IsDialogRegister = false;

    /// <summary>
    /// The handler is attached here so the effects start only after the menu's open transition has
    /// finished, not when the object is created.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        OnOpenFinish += StartEffectCoroutine;
    }

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy()
    {
        // Detaches the handler attached in Awake, so the event no longer refers to this destroyed
        // component.
        OnOpenFinish -= StartEffectCoroutine;
    }

    /// <summary>
    /// 演出再生コルーチン開始
    /// </summary>
    private void StartEffectCoroutine(DialogBase _dlg)
    {
        // The dialog argument is not used. The coroutine runs on this component, so Unity stops it
        // if the object is disabled or destroyed partway through.
        StartCoroutine(yieldPlayEffect());
    }

    /// <summary>
    /// ボタン操作
    /// </summary>
    private void OnButtonClick()
    {
        // リザルト演出完了していなければ演出を飛ばす
        if (!m_IsEffectFinish)
        {
            // Before every effect has ended, a tap only calls Skip on the current effect and does
            // not advance the screen. The coroutine starts the next effect once that one stops
            // playing. During a tutorial result the tap does nothing.
            SkipEffect();
        }
        else
        {
            // リザルト演出完了
            SEPlayer.Play(SoundNames.SE.SE_SE_0003);//進む決定

            // 「どこでもタッチラベル」を非表示にする
            if (m_TouchLabel != null)
            {
                m_TouchLabel.gameObject.SafeActive(false);
            }

            // 強化フラグを無効にする
            ParamData.EnhanceEnabled = false;

            // リザルド報酬を表示
            if (m_IsDialogRegister == false)
            {
                // m_IsDialogRegister is set inside RegisterDialog, so a later tap after the
                // effects end still plays the sound but does not start the dialog sequence again.
                RegisterDialog();
            }
        }
    }

    /// <summary>
    /// データ設定
    /// </summary>
      public void SetData()
    {
        // Each effect is reset before the screen plays. Empty slots in the serialized array are
        // skipped here and again in yieldPlayEffect.
        foreach (ResultEffectBase effect in m_EffectList)
        {
            if (effect == null)
            {
                continue;
            }

            effect.Init();
        }

        // 演出完了状態フラグOFF
        m_IsEffectFinish = false;

        if(m_GetItemTitleLabel != null)
        {
            m_GetItemTitleLabel.SafeText(TextData.GetText(70030));
        }

        if (m_TouchLabel != null)
        {
            m_TouchLabel.SafeText(TextData.GetText(70050));
            // The prompt text is set now but kept hidden. yieldPlayEffect shows it once every
            // effect has ended, which is also when a tap starts advancing.
            m_TouchLabel.gameObject.SafeActive(false);
        }

        // SNSボタン不活性
        if( m_SNSButton != null )
        {
            // m_SNSButton is only assigned by OnCreateSNSButton. If that callback has not run yet,
            // this step is skipped and the button keeps its prefab state until yieldPlayEffect
            // enables it.
            m_SNSButton.Category = DialogButtonCategory.Disable;
        }
    }

    /// <summary>
    /// 演出をスキップ
    /// </summary>
    public void SkipEffect()
    {
        // チュートリアルの場合はスケップしない
        if (ResultScene.Param.result_data != null && ResultScene.Param.result_data.tutorial_enable)
        {
            return;
        }

        // 演出中であればスキップする
        if (m_CurrentEffect != null && m_CurrentEffect.IsPlaying)
        {
            // m_CurrentEffect can be null while yieldPlayEffect passes over an empty slot, and an
            // effect that has stopped is not skipped again.
            m_CurrentEffect.Skip();
        }
    }

    /// <summary>
    /// 演出再生コルーチン
    /// </summary>
    private IEnumerator yieldPlayEffect()
    {
        // Example: with slots [A, empty, B], A plays and is awaited, then the empty slot becomes
        // the current effect and is passed over, then B plays and is awaited before the label
        // appears.
        foreach (ResultEffectBase effect in m_EffectList)
        {
            // 再生中の演出に指定する
            m_CurrentEffect = effect;

            if (effect == null)
            {
                continue;
            }

            // 演出を再生する
            effect.Play();

            // 再生が終了するまで待つ
            yield return StartCoroutine(yieldWaitEffect(effect));
        }

        // 「どこでもタッチラベル」を表示する
        if (m_TouchLabel != null)
        {
            m_TouchLabel.gameObject.SafeActive(true);
        }

        // ボタン活性化
        if( m_SNSButton != null )
        {
            m_SNSButton.Category = DialogButtonCategory.Neutral;
        }

        // 演出完了状態フラグON
        m_IsEffectFinish = true;
    }

    /// <summary>
    /// 演出再生待機コルーチン
    /// </summary>
    private IEnumerator yieldWaitEffect(ResultEffectBase _effect)
    {
        if (_effect == null)
        {
            yield break;
        }

        // Polls IsPlaying once per frame. An effect that never reports stopping holds the sequence
        // here, so the touch label and the finish flag are never set.
        while (_effect.IsPlaying)
        {
            yield return null;
        }
    }


    /// <summary>
    /// ダイアログを登録する
    /// </summary>
    public void RegisterDialog()
    {
        // The flag is set before the null check, so even the path without result data counts as
        // registered and later taps do nothing more.
        m_IsDialogRegister = true;

        if (ResultScene.Param.result_data == null)
        {
            ChangeQuestScene();
            return;
        }


        StartCoroutine(RegisterDialogSequence());
    }

    // リザルト報酬を表示
    IEnumerator RegisterDialogSequence()
    {
        // ダイアログ表示中かどうか
        bool isOpenDialog = false;

        // ダイアログの終了状態
        bool wait_dialog = false;

        // CommonMenuを取得する
        CommonMenuManager commonMenu = AppSceneBase.CommonMenuManager;

        // メニューが開かれたかどうかのデリゲートを定義
        System.Action menu_state_callback = () => { wait_dialog = true; };

        // メニューのコールバックに登録
        commonMenu.OnOpenedMenu += menu_state_callback;

        // 登録済のヘルプをリセットする
        List<int> registered_help = new List<int>();

       
        // 初クリア報酬
        if (ResultScene.Param.result_data.first_clear_reward != null &&
            ResultScene.Param.result_data.first_clear_reward.Length > 0)
        {
            // Every step uses the same pattern: clear wait_dialog, open the menu, then wait until
            // OnOpenedMenu sets it again. The wait ends when a menu has opened, not when it
            // closes. isOpenDialog records that the scene change must wait for the dialogs to
            // close.
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.FirstClearReward);
            isOpenDialog = true;

            yield return new WaitWhile( () => !wait_dialog );

            var reward_first_clear = ResultScene.Param.result_data.first_clear_reward;

            int index = 0;
            // A unit gets an info dialog only if it is also in first_get_item_ids. registered_help
            // holds the ids already shown, so unit 100 found in both the first-clear and the
            // mission rewards opens one info dialog, after the first-clear dialog.
            while (index < reward_first_clear.Length)
            {
                var reward = reward_first_clear[index];

                var item = reward.ConvertToItemMaster();
                if (item.category == ItemCategory.UNIT && !registered_help.Contains(item.item_id))
                {
                    var checkUnit = ResultScene.Param.result_data.first_get_item_ids;
                    if (checkUnit != null && Array.Exists(checkUnit, x => x == item.item_id))
                    {
                        registered_help.Add(item.item_id);

                        // ユニット情報を表示する
                        var unit_data = reward.ConvertToUnitData();
                        wait_dialog = false;
                        AppSceneBase.CommonMenuManager.OpenCharaInfoDialog(TextData.GetText(50104), unit_data, false);
                        isOpenDialog = true;

                        
                        yield return new WaitWhile( () => !wait_dialog );
                    }
                }

                ++index;
            }
        }


        // ミッション達成報酬 演出
        if (ResultScene.Param.result_data.mission_data != null &&
            ResultScene.Param.result_data.mission_data.Length > 0 )
        {
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.StageMission);
            isOpenDialog = true;

            
            yield return new WaitWhile(() => !wait_dialog);
        }

        // ミッション達成報酬
        if (ResultScene.Param.result_data.mission_reward != null &&
            ResultScene.Param.result_data.mission_reward.Length > 0)
        {
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.StageMissionReward);
            isOpenDialog = true;

            
            yield return new WaitWhile(() => !wait_dialog);


            var reward_mission = ResultScene.Param.result_data.mission_reward;

            int index = 0;
            while (index < reward_mission.Length)
            {
                var reward = reward_mission[index];

                var item = reward.ConvertToItemMaster();
                if (item.category == ItemCategory.UNIT && !registered_help.Contains(item.item_id))
                {
                    var checkUnit = ResultScene.Param.result_data.first_get_item_ids;
                    if (checkUnit != null && Array.Exists(checkUnit, x => x == item.item_id))
                    {
                        registered_help.Add(item.item_id);

                        // ユニット情報を表示する
                        var unit_data = reward.ConvertToUnitData();
                        wait_dialog = false;
                        AppSceneBase.CommonMenuManager.OpenCharaInfoDialog(TextData.GetText(50104), unit_data, false);
                        isOpenDialog = true;

                        
                        yield return new WaitWhile(() => !wait_dialog);
                    }
                }

                ++index;
            }
        }


        // スタミナ増加報酬
        if (ResultScene.Param.result_data.after_user_data != null && ResultScene.Param.result_data.before_user_data != null &&
            ResultScene.Param.result_data.after_user_data.stamina_max > ResultScene.Param.result_data.before_user_data.stamina_max)
        {
            // Shown only when both user snapshots exist and stamina_max rose. For example, before
            // 100 and after 105 opens it, while equal values do not.
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.StaminaShard);
            isOpenDialog = true;

            
            yield return new WaitWhile(() => !wait_dialog);
        }

        // ランクイベント獲得報酬
        if( ResultScene.Param.result_data.rank_event_pt_reward != null &&
            ResultScene.Param.result_data.rank_event_pt_reward.Length > 0 )
        {
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.RankEventPtReward);
            isOpenDialog = true;

            
            yield return new WaitWhile(() => !wait_dialog);
        }

        // 売却報酬
        if (ResultScene.Param.result_data.sale_price > 0)
        {
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.AutoSale);
            isOpenDialog = true;

            
            yield return new WaitWhile(() => !wait_dialog);
        }

         // 助っ人情報
        if (ResultScene.Param.result_data.helper_data != null &&
            ResultScene.Param.result_data.helper_data.is_follow == false &&
            ResultScene.Param.result_data.helper_data.user_id != DummyUser.HELPER_USER_ID)
        {
            // The friend dialog is skipped when the helper is already followed or carries the
            // DummyUser helper id.
            wait_dialog = false;
            AppSceneBase.OpenDialog((int)ResultScene.MenuType.FriendRequest);
            isOpenDialog = true;

            
            yield return new WaitWhile(() => !wait_dialog);
        }

        // お知らせ
        if(ResultScene.Param.result_data.notice != null &&
            ResultScene.Param.result_data.notice.Length > 0)
        {
            wait_dialog = false;
            AppSceneBase.OpenDialog( (int)ResultScene.MenuType.Notice );
            isOpenDialog = true;
            
            yield return new WaitWhile( () => !wait_dialog );
        }

        // デリゲートを削除する
        commonMenu.OnOpenedMenu -= menu_state_callback;

        // ダイアログが閉じた際にシーンを変更する
        if (isOpenDialog)
        {

            // The handler clears itself before changing scene, so it runs only once.
            VelveRix.DialogManager.OnCloseFinishDialogLast = () =>
            {
                VelveRix.DialogManager.OnCloseFinishDialogLast = null;
                ChangeQuestScene();
            };
        }
        else
        {
            // No dialog was opened, so nothing will close, and the scene changes right away.
            ChangeQuestScene();
        }
        
    }

    /// <summary>
    /// クエストシーンに戻る
    /// </summary>
    public void ChangeQuestScene()
    {
        if (ResultScene.Param.result_data != null && ResultScene.Param.result_data.tutorial_enable)
        {
            // Tutorial results go to the Download scene and return before the review flag below is
            // set.
            AppSceneBase.ChangeScene("Download", false, 0);
            return;
        }

        // バトルから戻って来た場合はレビューダイアログチェックフラグを立てる
        RuntimeData.IsCheckReviewShow = true;

        // リザルトデータが無い場合はストーリー一覧を戻り先にする
        if (ResultScene.Param.result_data == null)
        {
            AppSceneBase.BackMenu(3, true);
            return;
        }
        
        // The order of the checks matters: a resumed battle goes to the Quest scene with its quest
        // type even when it was also a first clear.
        var battle_resume = ResultScene.Param.result_data.is_resume_battle;
        var first_quest_clear = ResultScene.Param.result_data.is_first_quest_clear;
        var quest_type = ResultScene.Param.result_data.quest_type;
 
        if(battle_resume == true)
        {
            QuestScene.QuestSceneParam param = new QuestScene.QuestSceneParam();
            param.quest_type = quest_type;
            AppSceneBase.ChangeScene("Quest", false, 0, param);
        }
        else if( first_quest_clear == true && quest_type != BattleCategory.EVENT_QUEST )
        {
            // 段階ストーリーがある場合の戻り先
            AppSceneBase.BackMenu(4, true);
        }
        else
        {
            // ストーリー一覧を戻り先にする
            AppSceneBase.BackMenu(3, true);
        }
    }

    /// <summary>
    /// SNSボタンのコールバック
    /// </summary>
    public void OnCreateSNSButton( LinkPrefab linkPrefab, GameObject create )
    {
        // Assigned when the linked prefab instance is created. If it has no CmnDialogButton,
        // m_SNSButton stays null and SetData and yieldPlayEffect leave the button alone.
        m_SNSButton = create.GetComponent<CmnDialogButton>();

        if( m_SNSButton != null )
        {
            m_SNSButton.Label = TextData.GetText(70046); // つぶやく
        }
    }
}
