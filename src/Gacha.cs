/*
 * Turns gacha master arrays into grouped runtime objects and checks whether a gacha group or a
 * single gacha can be played right now. GachaDataGroup.Convert wraps each GachaMaster in a
 * GachaData. It then buckets them by gacha_group_id under each GachaGroupMaster, together with the
 * poster masters that share its poster_id. A GachaData starts with only its master; its payments
 * arrive later through the PaymentData[] overload of SetData, and until then the play-count and
 * payment checks return false. GachaPrizeData wraps prize masters separately: it resolves the item
 * master at construction and builds its equip and unit views on first access.
 */
using System;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////
//
//	GachaDataGroup
//
/////////////////////////////////////////////////////////////////////////////////
public class GachaDataGroup
{
    /// <summary>
    /// Public fields the caller fills before calling Convert. Convert returns null if this field or
    /// gacha_master_list is null, while the poster list may be null.
    /// </summary>
    public GachaGroupMaster[]   gacha_group_master_list;
    public GachaMaster[]        gacha_master_list;
    public GachaPosterMaster[]  gacha_poster_master_list;
    
    public GachaDataGroup(){}
    
    /// <summary>
    /// ガチャグループデータ配列に変換
    /// </summary>
    public GachaGroupData[] Convert()
    {
        if(gacha_group_master_list == null) return null;
        if(gacha_master_list == null) return null;
        
        // Each master is wrapped once here, so every group filter below selects from the same
        // GachaData instances rather than building new ones per group.
        List<GachaData> cont = new List<GachaData>();
        foreach(GachaMaster gm in gacha_master_list){
            GachaData gd = new GachaData(gm);
            if(gd != null) cont.Add(gd);
        }
        
        List<GachaGroupData> ans = new List<GachaGroupData>();
        foreach(GachaGroupMaster gm in gacha_group_master_list){
            // A group whose id matches no master gets an empty array, not null, and a master whose
            // group id matches no group is left out of the result.
            GachaData[] glist = Array.FindAll<GachaData>(cont.ToArray(), x=>x.Master.gacha_group_id == gm.gacha_group_id);
            // Posters are optional. A null poster list passes null to the group, while a present
            // list with no matching poster_id gives an empty array.
            GachaPosterMaster[] p = (gacha_poster_master_list == null) ? null : Array.FindAll<GachaPosterMaster>(gacha_poster_master_list, x=>x.poster_id == gm.poster_id);
            
            GachaGroupData gd = new GachaGroupData(gm, glist, p);
            if(gd != null) ans.Add(gd);
        }
        return ans.ToArray();
    }
}

/// <summary>
/// ガチャグループデータ
/// </summary>
public class GachaGroupData
{
    /** ルーレットグループのマスターデータ */
    private GachaGroupMaster    m_GroupMaster;
    /** ルーレットのマスターデータリスト */
    private GachaData[]         m_GachaDataList;
    /// <summary>
    /// As built by GachaDataGroup.Convert, these are the poster masters whose poster_id equals the
    /// group's, or null when no poster list was supplied.
    /// </summary>
    private GachaPosterMaster[] m_PosterMasterList;
    
    public GachaGroupData( GachaGroupMaster _group_master, GachaData[] _data_list, GachaPosterMaster[] _poster_master_list ) {
        SetData(_group_master, _data_list, _poster_master_list);
    }
    
    /// <summary>
    /// ガチャグループデータ
    /// </summary>
    public GachaGroupMaster GroupMaster { get { return m_GroupMaster;} }
    /// <summary>
    /// ガチャデータリスト
    /// </summary>
    public GachaData[] GachaDataList { get { return m_GachaDataList; } }
    /// <summary>
    /// ポスター表示する際のデータリスト
    /// </summary>
    public GachaPosterMaster[] PosterMasterList { get { return m_PosterMasterList; } }
    /// <summary>
    /// タイプから無料かどうかチェック
    /// </summary>
    public bool IsFree { get { return m_GroupMaster.gacha_type == 2; }}
    

    /// <summary>
    /// データをセットする
    /// </summary>
    /// <param name="_data_list">データリストのリスト</param>
    public void SetData( GachaGroupMaster _group_master, GachaData[] _data_list, GachaPosterMaster[] _poster_master_list ) {
        m_GroupMaster = _group_master;
        m_GachaDataList = _data_list;
        m_PosterMasterList = _poster_master_list;
    }

    /// <summary>
    /// ガチャグループの有効性をチェック
    /// </summary>
    /// <returns>
    ///  true  = 有効な時間
    ///  false = 終了時間が過ぎていた場合
    /// </returns>
    public bool IsValidTime() {
        // The comparison is strict, so at exactly valid_to the group already counts as expired.
        // Only the end bound is checked, and CurrentTimestamp must be in the same unit as
        // valid_to.
        if(RuntimeData.CurrentTimestamp < GroupMaster.valid_to) {
            return true;
        }
        return false;
    }
}

/// <summary>
/// ルーレットデータ
/// </summary>
public class GachaData
{
    /** ルーレットのマスターデータ */
    private GachaMaster m_Master;
    /** 支払い情報リスト */
    private PaymentData[] m_PaymentList;

    public GachaData(GachaMaster _master)
    {
        SetData(_master);
    }
    
    public GachaMaster Master { get { return m_Master; } }
    public PaymentData[] PaymentList { get { return m_PaymentList; } }
    /// <summary>
    /// ガチャが無料かどうか
    /// </summary>
    public bool IsFree
    {
        get
        {
            // Free only when every payment's master has item_id 0, so an empty payment list counts
            // as free. The payment list must already be set here, because this getter does not
            // guard against null the way the count checks below do.
            foreach( PaymentData p in m_PaymentList ) {
                if( p.Master.item_id != 0 )
                    return false;
            }

            return true;
        }
    }
    
    /// <summary>
    /// データをセット
    /// </summary>
    /// <param name="_master">ルーレットマスターデータ</param>
    public void SetData( GachaMaster _master ) {
        m_Master = _master;
    }
    /// <summary>
    /// 支払い情報のデータをセット
    /// </summary>
    /// <param name="_payment_list">支払い情報リスト</param>
    public void SetData( PaymentData[] _payment_list ) {
        // The payment list is stored apart from the master, so a GachaData can exist without it.
        // IsValidPlayCount and IsValidPaymentCount return false while it is null.
        m_PaymentList = _payment_list;
    }

    /// <summary>
    /// 現在のガチャの有効チェック
    /// </summary>
    /// <returns>
    ///  true  = 有効な時間
    ///  false = 終了時間が過ぎていた場合
    /// </returns>
    public bool IsValidTime()
    {
        // Only the time of day is taken from the current time, so the window repeats every day and
        // the date plays no part.
        TimeSpan currentTime = new TimeSpan( 0, RuntimeData.CurrentTime.Hour, RuntimeData.CurrentTime.Minute,
                                                RuntimeData.CurrentTime.Second, RuntimeData.CurrentTime.Millisecond);

        double currentMSec = currentTime.TotalMilliseconds;
        double startTimeMSec;
        double endTimeMSec;
        {
            // Both bounds are parsed on every call; for example "22:00" becomes 22 hours. A string
            // that TimeSpan.Parse cannot read makes it throw.
            TimeSpan t = TimeSpan.Parse(m_Master.start_time);
            startTimeMSec = t.TotalMilliseconds;
            endTimeMSec   = TimeSpan.Parse(m_Master.end_time).TotalMilliseconds;

            // Equal start and end means no restriction, so the gacha is open all day.
            if(startTimeMSec == endTimeMSec) {
                return true;
            }
            // Normal window, with the start inclusive and the end exclusive. With 10:00 to 18:00,
            // 10:00 is open and 18:00 is already closed.
            if(startTimeMSec < endTimeMSec) {
                if(startTimeMSec <= currentMSec && currentMSec < endTimeMSec) {
                    return true;
                }
                return false;
            }
            else {
                // A start later than the end means the window wraps past midnight. With start
                // 22:00 and end 02:00, the closed range is [02:00, 22:00): 01:00 is open and 12:00
                // is closed.
                if(endTimeMSec <= currentMSec && currentMSec < startTimeMSec) {
                    return false;
                }
                return true;
            }
        }
    }
    
    /// <summary>
    /// 回数制限チェック
    /// </summary>
    public bool IsValidPlayCount() {
        if(m_PaymentList == null) return false;

        // A zero limit means unlimited, and when both limits are zero the counts are not summed at
        // all.
        if( m_Master.limit_count_total == 0 && 
            m_Master.limit_count_daily == 0 ) {
            return true;
        }
        
        int count_total = 0;
        int count_daily = 0;

        // Counts are summed over all payment methods, so each limit applies to the gacha as a
        // whole, not to each payment.
        foreach( PaymentData payment in m_PaymentList ) {
            count_total += payment.CountTotal;
            count_daily += payment.CountDaily;
        }
        if(m_Master.limit_count_total != 0){
            // Reaching the limit already blocks play. With limit_count_daily 3 and payments played
            // 1 and 2 times today, the sum is 3 ≥ 3, so the method returns false.
            if(count_total >= m_Master.limit_count_total) {
                return false;
            }
        }
        if(m_Master.limit_count_daily != 0){
            if(count_daily >= m_Master.limit_count_daily) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// 利用可能な支払い方法があるかどうかチェックする
    /// </summary>
    public bool IsValidPaymentCount() {
        if(m_PaymentList == null) return false;

        // One available payment method is enough, and an empty list returns false.
        foreach( PaymentData payment in m_PaymentList ) {
            if( payment.IsAvailable() )
                return true;
        }
        return false;
    }
}

/// <summary>
/// ガチャ報酬データ
/// </summary>
public class GachaPrizeData
{
    /** ガチャ報酬マスターデータ */
    private GachaPrize m_Prize;
    /** 初回獲得報酬 */
    private bool m_Firstget = false;
    /** アイテムマスターデータ */
    private ItemMaster m_Master;
    /** 装備データ(アイテム取得時だけ使う等) */
    private EquipData m_Equip;
    /** ユニットデータ(おまけ等) */
    private UnitData m_Unit;
    /// <summary>
    /// ボーナス報酬初回獲得
    /// </summary>
    private bool m_BonusFirstget;
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_prize">ガチャ報酬マスターデータ</param>
    public GachaPrizeData( GachaPrize _prize, bool _is_firstget = false, bool _is_bonus_firstget = false ) {
        m_Prize = _prize;
        m_Firstget = _is_firstget;
        m_BonusFirstget = _is_bonus_firstget;
        // The item master is resolved once here and cached. A null prize leaves Master null and
        // also keeps Equip and Unit from ever being built.
        if( m_Prize != null ) {
            m_Master = MasterDataManager.GetItemMaster( m_Prize.item_id );
        }
    }
    
    /// <summary>
    /// ガチャ報酬マスターデータ
    /// </summary>
    public GachaPrize Prize
    {
        get
        {
            return m_Prize;
        }
    }
    
    /// <summary>
    /// 初回フラグ
    /// </summary>
    public bool Firstget
    {
        set
        {
            m_Firstget = value;
        }
        get
        {
            return m_Firstget;
        }
    }
    
    /// <summary>
    /// アイテムマスターデータ
    /// </summary>
    public ItemMaster Master
    {
        get
        {
            return m_Master;
        }
    }

    /// <summary>
    /// 装備品データ
    /// </summary>
    public EquipData Equip
    {
        get
        {
            // The equip is built on first read from the prize's item_id and level, then reused.
            // The first-get flag is copied at that moment, so setting Firstget afterwards does not
            // reach an equip that was already built.
            if( m_Equip == null && m_Prize != null ) {
                m_Equip = new EquipData( m_Prize.item_id, m_Prize.level, 0 );
                m_Equip.InventoryData.is_firstget = m_Firstget;
            }
            return m_Equip;
        }
    }

    /// <summary>
    /// ユニットデータ
    /// </summary>
    public UnitData Unit
    {
        get
        {
            // Only a prize with a nonzero bonus_item_id has a unit; otherwise this stays null.
            // Like Equip, the unit is built once and then cached.
            if( m_Unit == null && m_Prize != null && m_Prize.bonus_item_id != 0 ) {
                m_Unit = new UnitData( m_Prize.bonus_item_id, m_Prize.bonus_level );
            }

            return m_Unit;
        }
    }

    /// <summary>
    /// ボーナス初回取得フラグ
    /// </summary>
    public bool BonusFirstget
    {
        set
        {
            m_BonusFirstget = value;
        }
        get
        {
            return m_BonusFirstget;
        }
    }
    
    
    /// <summary>
    /// 配列変換
    /// </summary>
    public static GachaPrizeData[] Convert( GachaPrize[] _prize_list, int[] _firstget_ids = null )
    {
        // A null list gives an empty array rather than null, and null entries are skipped, so the
        // result can be shorter than the input.
        if( _prize_list == null ) return new GachaPrizeData[0];

        List<GachaPrizeData>	list = new List<GachaPrizeData>();
        foreach( GachaPrize _prize in _prize_list )
        {
            if( _prize == null )
                continue;

            bool _is_firstget = false;
            bool _is_bonus_firstget = false;
            if( _firstget_ids != null )
            {
                // One id list sets both flags: the main flag when the list holds the prize's
                // item_id, and the bonus flag when it holds a nonzero bonus_item_id. For example,
                // ids {10, 20} with item_id 10 and bonus_item_id 30 set only the main flag.
                if( Array.Exists( _firstget_ids, x => x == _prize.item_id ) ) {
                    _is_firstget = true;
                }
                if( _prize.bonus_item_id != 0 && Array.Exists( _firstget_ids, x => x == _prize.bonus_item_id ) ) {
                    _is_bonus_firstget = true;
                }
            }

            list.Add( new GachaPrizeData( _prize, _is_firstget, _is_bonus_firstget ) );
        }

        return list.ToArray();
    }
}
