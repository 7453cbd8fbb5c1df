/*
 * Keeps the session's user, currency, badge and stamina state in static members, many forwarding
 * to RuntimeValue. Stamina is stored as a raw count plus the time of its last change; SetStamina
 * records them and UpdateStamina derives the current value, the wait times and a display string
 * from CurrentTimestamp. That clock is the last server time given to LastResponseServerTime plus
 * the client seconds elapsed since, so it must be set before stamina results mean anything.
 */
using UnityEngine;
using System;

using VelveRix;

/// ##########################################################################
/// 
/// ゲーム中常に情報の更新が発生する可能性のあるデータ
/// サーバーからのレスポンスから情報を更新する
/// 
/// ##########################################################################
public static class RuntimeData
{
    /// バージョンが未更新かどうかフラグ
    public static bool IsPendingVersion { get; set; }

    public static int UserID { get; set; }		// 端末ID
    public static string UserCode { get; set; }		// ユーザーID

    public static string AuthToken { get; set; }		// 認証トークン
    /// <summary>
    /// Forwards to RuntimeValue, as do the currency, badge and stamina properties below; MaxStamina
    /// and CurrentStamina have no setter here, and in this class they are written only by
    /// SetStamina and UpdateStamina.
    /// </summary>
    public static string UserName
    {
        get { return RuntimeValue.UserName; }
        set { RuntimeValue.UserName = value; }
    }

    public static string FriendCode { get; set; }	// フレンドコード
    public static string TransferCode { get; set; }    // 引継ぎコード
    public static int BirthMonth { get; set; }		// 誕生月
    public static int BirthDay { get; set; }		// 誕生日

    public static string LoadingCharaResource { get; set; }	// ローディング時に表示するキャラのリソースURL

    #region RuntimeValue

    /// <summary>
    /// お金
    /// </summary>
    public static int GameMoney
    {
        get { return RuntimeValue.GameMoney; }
        set { RuntimeValue.GameMoney = value; }
    }
    /// <summary>
    /// 有償石数
    /// </summary>
    public static int ChargeVMoney
    {
        get { return RuntimeValue.ChargeVMoney; }
        set { RuntimeValue.ChargeVMoney = value; }
    }
    /// <summary>
    /// 無償石数
    /// </summary>
    public static int FreeVMoney
    {
        get { return RuntimeValue.FreeVMoney; }
        set { RuntimeValue.FreeVMoney = value; }
    }
    /// <summary>
    /// 勢力値
    /// </summary>
    public static int AffiliationForce
    {
        get { return RuntimeValue.AffiliationForce; }
        set { RuntimeValue.AffiliationForce = value; }
    }
    /// <summary>
    /// 城に届いているプレゼントの数
    /// </summary>
    public static int PresentBoxBadgeNum
    {
        get { return RuntimeValue.PresentBoxBadgeNum; }
        set { RuntimeValue.PresentBoxBadgeNum = value; }
    }
    /// <summary>
    /// フレンドメニューの未読状態の数
    /// </summary>
    public static int FriendBadgeNum
    {
        get { return RuntimeValue.FriendBadgeNum; }
        set { RuntimeValue.FriendBadgeNum = value; }
    }
    /// <summary>
    /// お知らせメニューの未読状態の数
    /// </summary>
    public static int NewsBadgeNum
    {
        get { return RuntimeValue.NewsBadgeNum; }
        set { RuntimeValue.NewsBadgeNum = value; }
    }
    /// <summary>
    /// スタミナの最大値
    /// </summary>
    public static int MaxStamina
    {
        get { return RuntimeValue.MaxStamina; }
    }
    /// <summary>
    /// スタミナの現在値
    /// </summary>
    public static int CurrentStamina
    {
        get { return RuntimeValue.CurrentStamina; }
    }
    /// <summary>
    /// スタミナ欠片の数
    /// </summary>
    public static int StaminaShardNum
    {
        get { return RuntimeValue.StaminaShardNum; }
        set { RuntimeValue.StaminaShardNum = value; }
    }
    /// <summary>
    /// スタミナの最大回復時間を表示するかどうか
    /// </summary>
    public static bool StaminaRecoverTimeAll { get; set; }

    /// <summary>
    /// Raw stamina and the timestamp of its last change, as handed to SetStamina; UpdateStamina
    /// recomputes from these rather than from CurrentStamina.
    /// </summary>
    private static int rawCurrentStamina;
    private static int lastStaminaRecoverSec;

    /// <summary>
    /// Records a stamina snapshot, recalculates at once, then schedules or cancels a local
    /// notification under the same id 123 for the moment stamina is full.
    /// </summary>
    public static void SetStamina(int value, int recoverSec, int max = -1)
    {
        rawCurrentStamina = value;
        lastStaminaRecoverSec = recoverSec;
        // Only a positive max replaces the stored maximum, so the default -1 keeps the current
        // one.
        if (0 < max)
        {
            RuntimeValue.MaxStamina = max;
        }
        // Forced so the recalculation runs even if the stored CurrentStamina is already at
        // maximum; the result is the delay used for the notification.
        int recoverTotalSec = UpdateStamina(true);

        if (!SaveDataAccessor<SDUserData>.IsLoaded)
        {
            SaveDataAccessor<SDUserData>.Load();
        }

        if (SaveDataAccessor<SDUserData>.Data.user.useHPPush)
        {
            // スタミナをPush通知の設定で送信
            if (CurrentStamina < MaxStamina)
            {
                // スタミナ全回復までの時間をセット
                PushNotificationManager.SendLocal(123, TextData.GetText(16000), TextData.GetText(16001), recoverTotalSec);
            }
            else
            {
                // スタミナ回復通知を取り消す
                PushNotificationManager.Cancel(123);
            }
        }
    }

    /// <summary>
    /// スタミナのデータを最新化する
    /// 最新化した場合、現在のスタミナ全回復までの秒数を返す
    /// </summary>
    /// <param name="force"></param>
    /// <returns></returns>
    public static int UpdateStamina(bool force = false)
    {
        // Unless forced, a full stamina is left untouched and 0 is returned without recalculating.
        if (force == false && CurrentStamina >= MaxStamina) {
            return 0;
        }
        int recoverIntervalSec = MasterDataManager.GetConstantMaster<int>(ConstantNameType.STAMINA_RECOVER_INTERVAL);

        int currentSec = CurrentTimestamp;
        int lossSec = currentSec - lastStaminaRecoverSec;	// 前回のスタミナの増減があったタイミングからの経過秒数
        // Example: interval 300, raw 10, max 20 and lossSec 750 give 2 recoveries and 150 s into
        // the next; a clock at or before the last change gives 0 and 0.
        int recoverOverallStaminaNum = lossSec <= 0 ? 0 : lossSec / recoverIntervalSec;	// 経過時間での全体スタミナ回復回数
        int nextRecoverSec = lossSec <= 0 ? 0 : lossSec % recoverIntervalSec;	// 経過時間からみた、次のスタミナ回復までの秒数

        int currentStamina = rawCurrentStamina + recoverOverallStaminaNum;	// 現在のスタミナを補正

        if (currentStamina >= MaxStamina)
        {	// 最大スタミナを超える時は最大値を返す
            currentStamina = MaxStamina;
            nextRecoverSec = 0;
        }
        else
        {
            // Turns elapsed time into time remaining: in the example 300 - 150 = 150 s, and with
            // lossSec 0 a full interval.
            nextRecoverSec = recoverIntervalSec - nextRecoverSec;
        }

        // Points still missing after the next one, times the interval, plus the wait for the next:
        // (20 - 13) * 300 + 150 = 2250 s.
        int totalRecoverSec = ((MaxStamina - (currentStamina + 1)) * recoverIntervalSec) + nextRecoverSec;	// 全回復までの秒数

        int recoverSec = nextRecoverSec;	// 次の1のスタミナ回復までの時間
        int sec = StaminaRecoverTimeAll ? totalRecoverSec : recoverSec;	// 切り替えフラグの判定

        int hour = sec / 3600;	// 時
        sec = sec % 3600;
        int min = sec / 60;	// 分
        int secc = sec % 60;	// 秒

        // A raw value above the maximum is kept as it is instead of being replaced by the
        // recovered value.
        RuntimeValue.CurrentStamina = rawCurrentStamina <= MaxStamina ? currentStamina : rawCurrentStamina;
        // The seconds are split into hours, minutes and seconds (150 becomes 0 h 2 min 30 s); text
        // 50800 is used when under an hour remains and 50801 otherwise, each given seconds,
        // minutes, hours in that order.
        RuntimeValue.RemainStaminaRecoverTime = hour <= 0 ?
                TextData.GetText(50800, secc, min, hour)
                : TextData.GetText(50801, secc, min, hour);

        return totalRecoverSec;
    }

    public static int LastResponseServerTime
    {
        set {
            // Non-positive values are ignored; otherwise the client clock is captured with the
            // server time so CurrentTimestamp can advance it.
            if (0 < value)
            {
                lastResponseServerTime = value;
                lastResponseClientTime = Time.realtimeSinceStartup;
            }
        }
        get { return lastResponseServerTime; }
    }

    static float lastResponseClientTime;
    static int lastResponseServerTime;

    public static int CurrentTimestamp
    {
        get {
            // Example: server time 1000 set at realtimeSinceStartup 50.0 and read at 62.7 gives
            // 1000 + 12 = 1012, with fractions truncated; before any set both bases are 0 and this
            // is seconds since startup.
            int lossClientTime = (int)(Time.realtimeSinceStartup - lastResponseClientTime);
            return lastResponseServerTime + lossClientTime;
        }
    }
    public static DateTime CurrentTime
    {
        get { return TimeUtility.UnixTimeToDateTime(CurrentTimestamp); }
    }

    /// <summary>
    /// リワード動画を再生チェックフラグ
    /// </summary>
    public static bool IsCheckRewardedVideo { get; set; }

    /// <summary>
    /// 現在のリワード動画表示タイプ
    /// </summary>
    public static int CurrentRewardedVideoType { get; set; }

    /// <summary>
    /// レビュー機能の有効フラグ
    /// </summary>
    public static bool ReviewEnable { get; set; }

    /// <summary>
    /// レビュー機能の呼び出しチェックフラグ
    /// </summary>
    public static bool IsCheckReviewShow { get; set; }
    #endregion
}
