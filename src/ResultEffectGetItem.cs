/*
 * Reveals dropped items on the result screen one at a time. OnCreateItemDisp stores each item
 * display in the slot given by its link number, and Init binds each slot to a drop reward. Play
 * runs the items in order, playing a sound as each icon appears and waiting for each to finish
 * before starting the next. Skip starts every remaining item at once and waits only for the last
 * one before clearing IsPlaying.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 獲得アイテム演出用クラス
/// </summary>
public class ResultEffectGetItem : ResultEffectBase
{
    [DisplayName("獲得アイテム最大数")]
    [SerializeField] private int m_MaxNum = 12;
    [DisplayName("獲得アイテム表示")]
    [SerializeField] private CmnGetItemDisplay[] m_GetItemList;

    private int m_CurrentIndex;
    private bool m_IsSkipping;

    public override void Init()
    {
        base.Init();

        // 内部データの初期化
        this.m_CurrentIndex = 0;

        // Init reads m_GetItemList[0] through m_GetItemList[m_MaxNum-1], so the array must hold at
        // least m_MaxNum entries. Slots past the reward count get null: with 3 rewards and 12
        // slots, slots 0–2 get data and 3–11 are cleared.
        for(int i = 0; i < m_MaxNum; ++i)
        {
            // 初期化
            if(m_GetItemList[i] != null)
            {
                var result_data = ResultScene.Param.result_data;

                var reward_list = (result_data != null && result_data.drop_reward != null)
                                ?  result_data.drop_reward
                                : null;
                
                m_GetItemList[i].SetData(
                                            (reward_list != null && reward_list.Length > i)
                                            ? reward_list[i].ConvertToItemData()
                                            : null
                                        );
            }
        }
    }

    public override void Play()
    {
        base.Play();
        StartCoroutine(this.yieldPlayEffect());
    }

    public override void Skip()
    {
        // スキップ済みの場合は抜ける
        if(m_IsSkipping)
        {
            return;
        }

        // m_IsSkipping makes any later Skip call return immediately.
        m_IsSkipping = true;

        // 演出用コルーチンを停止して、必要な時に個別で再生する
        StopAllCoroutines();

        // 残りのアイテムはスキップして表示
        for(int i = m_CurrentIndex+1; i < m_MaxNum; ++i)
        {
            // The loop starts at m_CurrentIndex+1 because the play coroutine has already started
            // the item at m_CurrentIndex. For example, skipping while item 2 plays starts items 3
            // onward, up to the first disabled display.
            if(m_GetItemList[i].IsEnable == false)
            {
                break;
            }

            m_GetItemList[i].Play();
        }

        // 終了用のコルーチンで制御
        StartCoroutine(this.yieldSkip());
    }

    private IEnumerator yieldSkip()
    {
        // エフェクト演出が終わるまで待つ
        var item = System.Array.FindLast(m_GetItemList, x => x.IsEnable == true);

        // 最後のアイテム再生と同時に音を再生
        yield return StartCoroutine(this.yieldPlaySound(item));

        // After the sound for the last enabled item, this waits until that item stops playing. The
        // tutorial step in yieldPlayEffect is not reached on this path.
        yield return StartCoroutine(this.yieldWaitEffect(item));

        base.Skip();
    }

    /// <summary>
    /// 演出再生用のコルーチン
    /// </summary>
    private IEnumerator yieldPlayEffect()
    {
        // エフェクト演出が終わるまで待つ
        foreach(var item in m_GetItemList)
        {
            // Playback stops at the first missing or disabled display, so enabled displays are
            // expected to fill the slots from the front.
            if(item == null || item.IsEnable == false)
            {
                break;
            }

            item.Play();

            // 演出挿入
            yield return StartCoroutine(this.yieldPlaySound(item));

            yield return StartCoroutine(this.yieldWaitEffect(item));

            // m_CurrentIndex advances only after an item has finished, so during playback it
            // points at the item currently playing.
            m_CurrentIndex++;
        }

        // チュートリアル
        if (ResultScene.Param.result_data.tutorial_enable)
        {
            var scene = VelveRix.SceneManager.CurrentScene as ResultScene;
            yield return StartCoroutine(scene.PlayAdv("tu_battle_result_02"));
        }

        base.Skip();
    }

    /// <summary>
    /// 音再生処理
    /// </summary>
    /// <param name="icon">ビルドオブジェクト</param>
    private IEnumerator yieldPlaySound(CmnGetItemDisplay icon)
    {
        if(icon == null)
        {
            yield break;
        }

        // The sound waits until the icon object becomes active, so it lines up with the icon
        // appearing.
        while(icon.ItemIcon.gameObject.activeSelf == false)
        {
            yield return null;
        }

        VelveRix.SEPlayer.Play("SE_SE_0015");
    }

    /// <summary>
    /// アイテム表示演出の終了待ちを行う
    /// </summary>
    private IEnumerator yieldWaitEffect(CmnGetItemDisplay _item)
    {
        if(_item == null)
        {
            yield break;
        }

        // 表示中の場合は待つ
        while(_item.IsPlaying)
        {
            yield return null;
        }
    }

    public void OnCreateItemDisp(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        // The array is replaced only when it is null or shorter than m_MaxNum, so displays stored
        // by earlier calls remain.
        if(m_GetItemList == null || m_GetItemList.Length < m_MaxNum)
        {
            m_GetItemList = new CmnGetItemDisplay[m_MaxNum];
        }

        m_GetItemList[linkPrefab.Number] = create.GetComponent<CmnGetItemDisplay>();
        m_GetItemList[linkPrefab.Number].SetColliderEnable(false);
    }
}
