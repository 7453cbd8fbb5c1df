/*
 * Runs the home scene: it copies the home-init response into global runtime data and swaps the
 * background textures. It then opens the top page and, once the tutorial is finished, a fixed
 * series of startup dialogs one at a time. OpenMenuCore and OpenDialogCore map MenuType values
 * onto the HomeMenuManager that CreateMenuManager creates. While the tutorial is unfinished,
 * Initialize registers OnFadeIn, which picks the next tutorial step from saved progress. The scene
 * parameter is stored in the shared AppSceneBase.CtrlParam and read back through the static Param
 * property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// ホーム
/// </summary>
public class HomeScene : AppSceneBase
{
    //--------------------------------------------------------------
    // データ構造
    //--------------------------------------------------------------
    public enum MenuType
    {
        /// <summary>
        /// These values are cast from the int menu IDs given to OpenMenuCore and OpenDialogCore, so
        /// Top is 0 and News is 1.
        /// </summary>
        Top,   // ホーム
        News,  // お知らせ
    }

    /// <summary>
    /// Has no fields of its own; only initResponseData from the base parameter is read in this
    /// scene.
    /// </summary>
    public class HomeSceneParam : SceneControlParam
    {
    }

    //--------------------------------------------------------------
    // メンバ変数
    //--------------------------------------------------------------

    // 背景テクスチャ
    [DisplayName("背景テクスチャ")]
    [SerializeField] UITexture m_TextureBG = null;

    //--------------------------------------------------------------
    // プロパティ
    //--------------------------------------------------------------
    public static HomeSceneParam Param
    {
        // This is a plain C# cast, so it throws InvalidCastException if CtrlParam holds a
        // different parameter type, and it yields null if CtrlParam is null.
        get { return (HomeSceneParam)AppSceneBase.CtrlParam; }
        set { AppSceneBase.CtrlParam = value; }
    }

    private HomeMenuManager MenuManager
    {
        // The cast holds because CreateMenuManager below always returns a HomeMenuManager.
        get { return (HomeMenuManager)m_MenuManager; }
    }

    //--------------------------------------------------------------
    // メソッド
    //--------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
    }

    protected override MenuManager CreateMenuManager()
    {
        return new HomeMenuManager();
    }

    protected override SceneControlParam CreateSceneControlParam()
    {
        return new HomeSceneParam();
    }

    // 初期化
    protected override IEnumerator Initialize()
    {
        // The as-cast gives null for a missing or differently typed response. Global setup and the
        // background swap are then skipped, but the tutorial is still initialized.
        var response = Param.initResponseData as ResponseData_HomeInit;

        if (response != null)
        {
            // グローバルデータに値を設定
            yield return StartCoroutine(InitializeGlobal(response));

            // 背景テクスチャ更新
            if (m_TextureBG != null && !string.IsNullOrEmpty(response.home_resource))
            {
                // The scene background starts loading only after InitializeGlobal has finished, so
                // the global and scene textures load one after the other.
                yield return AppUtil.ChangeBackgroundTexture(m_TextureBG, response.home_resource);
            }
        }

        // Tutorial state is set up for the user ID before IsFinished is checked here, and later in
        // OpenMenuCore and the balloon.
        TutorialManager.Initialize(RuntimeData.UserID);

        // チュートリアル
        if (!TutorialManager.IsFinished())
        {
            yield return AdvManager.Load();
            // OnFadeIn runs after the scene fade, so tutorial scenarios and dialogs start once the
            // screen is visible. AdvManager is loaded first because both scenario steps play
            // through it.
            VelveRix.SceneManager.PostFadeCallback.Add(OnFadeIn, 0, true);
        }
    }

    private void OnFadeIn(SceneEventArgs args)
    {
        // GACHA plays the to-gacha scenario, HOME_EXPLAIN plays the home explanation,
        // TUTORIAL_REWARD opens the reward dialog, and FINISH opens only the transfer code dialog.
        // Any other value only logs a warning and starts nothing.
        int nextProgress = TutorialManager.GetNextProgress();
        switch (nextProgress)
        {
            case MainTutorialProgress.GACHA           :this.StartCoroutine(PlayTutorial_ToGacha());break;       // ホーム遷移チュートリアル
            case MainTutorialProgress.HOME_EXPLAIN    :this.StartCoroutine(PlayTutorial_HomeExplain());break;   // ホーム説明チュートリアル
            case MainTutorialProgress.TUTORIAL_REWARD :this.MenuManager.OpenTutorialRewardDialog(() => {this.MenuManager.OpenTutorialTakeoveCodeDialog();});break;// 特別報酬アイテムダイアログ開く
            case MainTutorialProgress.FINISH          :this.MenuManager.OpenTutorialTakeoveCodeDialog();break;// 引き継ぎコードダイアログ開く
            default:VelveRix.DWDebug.LogWarning("HomeScene.OnFadeIn() : next tutorial = {0}", nextProgress);break;
        }
    }

    // グローバルデータの初期化
    private static IEnumerator InitializeGlobal(ResponseData_HomeInit response)
    {
        // A null response leaves all runtime data untouched.
        if (response != null)
        {
            // ユーザーデータを受け渡す
            UserData userData = response.user_data;

            RuntimeData.GameMoney = response.game_money;
            RuntimeData.FreeVMoney = response.free_money;
            RuntimeData.ChargeVMoney = response.virtual_money;

            // 勢力
            RuntimeData.AffiliationForce = userData.affiliation_forces;

            // スタミナ
            RuntimeData.SetStamina(userData.stamina, userData.stamina_recover_sec, userData.stamina_max);

            // スタミナ回復アイテム数
            RuntimeData.StaminaShardNum = userData.stamina_shard;

            // プレゼント
            RuntimeData.PresentBoxBadgeNum = response.present_num;

            // 新規フォロワー数
            RuntimeData.FriendBadgeNum = response.new_follower_num;

            // 誕生日は先に登録する
            RuntimeData.BirthMonth = userData.birth_month;
            RuntimeData.BirthDay = userData.birth_day;

            // グローバルテクスチャ更新
            if (!string.IsNullOrEmpty(response.global_resource))
            {
                // The global background is awaited before the telop, gacha effect and review flags
                // are set.
                yield return GlobalMenu.ChangeBackgroundTexture(response.global_resource);
            }

            // テロップ
            if (response.telop_requested)
            {
                // For example, telop_requested true with a null or empty telop_list shows one
                // telop holding text 15000, while a list of three strings shows those three.
                string[] telops = null;
                if (response.telop_list != null && 0 < response.telop_list.Length)
                {
                    telops = response.telop_list;
                }
                else
                {
                    telops = new string[] { TextData.GetText(15000) };
                }
                GlobalMenu.SetTelop(telops);
            }

            // ガチャボタンエフェクト
            GlobalMenu.SetGachaButtonEffect(response.footer_button_effect_gacha);

            // レビュー評価機能が使用出来るか
            RuntimeData.ReviewEnable = response.enable_review;
            // IsCheckReviewShow is reset on every home init, while ReviewEnable follows the
            // response flag.
            RuntimeData.IsCheckReviewShow = false;
        }
    }

    // メニューを開く
    protected override bool OpenMenuCore(int menuID)
    {
        // Only MenuType.Top is handled here; any other ID returns false, which tells the caller
        // this method did not open the menu.
        switch ((MenuType)menuID)
        {
            case MenuType.Top:
                {
                    var response = Param.initResponseData as ResponseData_HomeInit;
                    // Param.initResponseData is read again here rather than kept from Initialize,
                    // and a null response is passed on as it is.
                    this.MenuManager.OpenHomeTop(response);

                    // チュートリアル
                    if (TutorialManager.IsFinished())
                    {
                        // The startup dialogs are skipped entirely during the tutorial, when
                        // OnFadeIn drives the screen instead.
                        StartCoroutine(this.OpenDialogCoroutine(response));
                    }
                }
                break;

            default:
                return false;
        }

        return true;
    }

    // ダイアログを開く
    protected override bool OpenDialogCore(int menuID)
    {
        // News is the only dialog handled here; it opens the information dialog with false, the
        // same call the startup chain makes.
        switch ((MenuType)menuID)
        {
            case MenuType.News:
                {
                    this.MenuManager.OpenInfomationDialog(false);
                }
                break;

            default:
                {
                    return false;
                }
        }

        return true;
    }

    private IEnumerator OpenDialogCoroutine(ResponseData_HomeInit init)
    {
        // menuOpen is a shared flag. Each step clears it, opens one dialog, and then yields each
        // frame until the OnOpenedMenu handler sets it again, so the dialogs open strictly one
        // after another in this order.
        bool menuOpen = false;
        System.Action onMenuOpened = () => { menuOpen = true; };
        this.MenuManager.OnOpenedMenu += onMenuOpened;

        // ログインボーナス pickup
        if (init.sp_login_bonus_list != null)
        {
            // Sorts in place by login_bonus_type ascending, then by schedule_id ascending. For
            // example, (type 2, id 5), (type 1, id 9), (type 1, id 3) becomes (1,3), (1,9), (2,5).
            System.Array.Sort(init.sp_login_bonus_list, (a, b) => 
            {
                int res = a.login_bonus_type - b.login_bonus_type;
                if( res == 0 ) 
                {
                    if( a.schedule_id > b.schedule_id )
                    {
                        return 1;
                    }
                    else if( a.schedule_id < b.schedule_id )
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else 
                {
                    return res;
                }
            });

            foreach (var row in init.sp_login_bonus_list)
            {
                // The flag is cleared before the stamp check, so a skipped row leaves it false for
                // the next row.
                menuOpen = false;

                // A row without a stamp opens nothing and is not waited on.
                if (row.stamp == null) continue;

                // 報酬を確認するだけならリストを開く
                // それ以外はログインボーナスと同じ仕様で見せる
                if( row.login_bonus_type == 2 )
                {
                    // Type 2 rows use the regular login bonus dialog, with leader item id 0 and
                    // the row name as its title. Every other type opens a plain item list of its
                    // non-null rewards.
                    this.MenuManager.OpenLoginBonus(row, 0, row.name);
                }
                else
                {
                    List<CmnItemListItem.Data> item_list = new List<CmnItemListItem.Data>();
                    foreach( var reward in row.reward_list )
                    {
                        if( reward != null )
                        {
                            var data = new CmnItemListItem.Data(reward.ConvertToItemData());
                            item_list.Add( data );
                        }
                    }
                    this.MenuManager.OpenItemListDialog( item_list.ToArray(), TextData.GetText( 110200 ), row.name, TextData.GetText( 110201 ), DialogButtonStyle.OK, null );
                }
                
                // ダイアログが閉じられるまで待つ
                while (!menuOpen) { yield return null; }
            }
        }

        // ログインボーナス
        if (init.login_bonus_data != null && init.login_bonus_data.stamp != null)
        {
            menuOpen = false;
            // ConvertLeaderUnitData must run before LeaderUnit is read to get the leader's item id
            // for the bonus dialog.
            init.person_data.ConvertLeaderUnitData();
            int leader_item_id = init.person_data.LeaderUnit.InventoryData.item_id;
            this.MenuManager.OpenLoginBonus(init.login_bonus_data, leader_item_id);

            // ダイアログが閉じられるまで待つ
            while (!menuOpen) { yield return null; }
        }

        // お知らせ
        if (0 < init.news_num)
        {
            if (!SaveDataAccessor<SDUserData>.IsLoaded) SaveDataAccessor<SDUserData>.Load();
            int day = 0;
            // The current time formatted as yyyyMMdd parses to an integer that grows with the
            // calendar, so comparing it with lastInfomationOpenDay shows whether a later day has
            // begun. If parsing fails, day stays 0 and no dialog opens.
            int.TryParse(RuntimeData.CurrentTime.ToString("yyyyMMdd"), out day);
            if (day > SaveDataAccessor<SDUserData>.Data.user.lastInfomationOpenDay)
            {
                menuOpen = false;
                this.MenuManager.OpenInfomationDialog(false);

                // 一日一回開いたことを保存
                SDUserData user = SaveDataAccessor<SDUserData>.Data;
                // The day is saved right after the dialog opens, so it opens automatically only on
                // the first home visit of each day, even if it is closed at once.
                user.user.lastInfomationOpenDay = day;
                SaveDataAccessor<SDUserData>.Data = user;
                SaveDataAccessor.Save(typeof(SDUserData));

                // ダイアログが閉じられるまで待つ
                while (!menuOpen) { yield return null; }
            }
        }

        // ヘルパー報酬
        if (init.helper_reward_data != null)
        {
            menuOpen = false;
            this.MenuManager.OpenHelperRewardList(init.helper_reward_data);

            // ダイアログが閉じられるまで待つ
            while (!menuOpen) { yield return null; }
        }

        // 30分ランキング前回結果
        if (init.short_ranking_last_result != null && init.person_data != null)
        {
            menuOpen = false;
            // This step needs person_data as well as the result, because the ranking result dialog
            // takes both.
            this.MenuManager.OpenRankingResultDialog(init.short_ranking_last_result, init.person_data);

            // ダイアログが閉じられるまで待つ
            while (!menuOpen) { yield return null; }
        }

        // 30分ランキング報酬受け取っていないデータがあったら
        if (init.short_ranking_reward_list != null)
        {
            menuOpen = false;
            this.MenuManager.OpenRankingResultRewardDialog(init.short_ranking_reward_list);

            // ダイアログが閉じられるまで待つ
            while (!menuOpen) { yield return null; }
        }

        // 中断しているバトルがあったか
        if (init.interrupted_battle != null)
        {
            if (!SaveDataAccessor<SDBattleData>.IsLoaded) SaveDataAccessor<SDBattleData>.Load();
            SDBattleData sdBattle = SaveDataAccessor<SDBattleData>.Data;
            // The resume prompt needs both the response's interrupted_battle entry and local
            // battle save data that passes CheckEnable; otherwise nothing opens.
            if (sdBattle.CheckEnable())
            {
                menuOpen = false;
                this.MenuManager.OpenBattleComebackDialog(init.interrupted_battle.quest_type, init.interrupted_battle.stage_id);

                // ダイアログが閉じられるまで待つ
                while (!menuOpen) { yield return null; }
            }
        }

        // 終了間近イベントのお知らせのお知らせ
        if (init.ranking_event_data_list != null)
        {
            // One notice dialog opens for each event entry, and each is waited on in list order.
            foreach (var _event_data in init.ranking_event_data_list)
            {
                menuOpen = false;
                this.MenuManager.OpenEventNoticeDialog(_event_data);

                // ダイアログが閉じられるまで待つ
                while (!menuOpen) { yield return null; }
            }
        }

        // The handler is removed only here, after the last step, so the coroutine must reach this
        // point or the lambda stays subscribed.
        this.MenuManager.OnOpenedMenu -= onMenuOpened;
    }

    // ホーム説明シナリオ再生
    private IEnumerator PlayTutorial_HomeExplain()
    {
        // The scenario is waited on to its end, and HOME_EXPLAIN progress is saved before the
        // reward dialog opens.
        yield return StartCoroutine(PlayAdv("tu_home_explain_menu"));
        yield return StartCoroutine(TutorialManager.SaveProgress(MainTutorialProgress.HOME_EXPLAIN, true));
        this.MenuManager.OpenTutorialRewardDialog(()=>{this.MenuManager.OpenTutorialTakeoveCodeDialog();});
    }
    // ホームからガチャ遷移チュートリアル再生
    private IEnumerator PlayTutorial_ToGacha()
    {
        // This method only plays the scenario; it saves no progress.
        yield return StartCoroutine(PlayAdv("tu_home_to_gacha"));
    }

    public IEnumerator PlayAdv(string _name)
    {
        AdvManager mng = DWBehaviour<AdvManager>.Instance;
        // Play is awaited and then isPlaying is polled, so the coroutine ends only once the
        // scenario has stopped, not merely when Play's coroutine returns.
        yield return StartCoroutine(mng.Play(_name ,false));
        while (mng.isPlaying)
        {
            yield return null;
        }
    }

}
