/*
 * Scrolls the battle background downward each frame by battle deltaTime times m_ScrollSpeed times
 * m_BaseSpeed, and moves each connected transform by the same amount. Tiles marked for looping
 * jump upward by nextPos once their top edge drops below 0 in the parent's local space, which
 * keeps a repeating strip in view. SetScrollPos places the background directly and repeats that
 * wrap until every looping tile is in range again.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// バトル用の背景クラス.
/// </summary>
public class BattleBG : DWBehaviour
{
    /// <summary>
    /// BG設定.
    /// </summary>
    [Serializable]
    public struct BGData
    {
        public GameObject objBG;
        public float size;
        public float nextPos;
        public bool loopEnable;

        /// <summary>
        /// size and nextPos are in the parent's local y units; nextPos must be positive for
        /// SetScrollPos to wrap the tile.
        /// </summary>
        public BGData(GameObject bg, float sz, float np, bool lp)
        {
            objBG = bg;
            size = sz;
            nextPos = np;
            loopEnable = lp;
        }
    }

    /// <summary>
    /// 背景読み込み時に使うファイル名の格納場所.
    /// </summary>
    [SerializeField, DisplayName("BGファイル")]
    public BGData[] m_BGs = null;

    /// <summary>
    /// 背景スクロールのロック.
    /// </summary>
    [SerializeField, DisplayName("スクロールロック")]
    public bool m_ScrollLock = false;

    /// <summary>
    /// スクロールスピード
    /// </summary>
    [SerializeField, DisplayName("スクロールスピード")]
    public float m_ScrollSpeed = 5f;

    /// <summary>
    /// 関連オブジェクト.
    /// </summary>
    [SerializeField, DisplayName("関連オブジェクト")]
    public Transform[] m_Connects = null;

    /// <summary>
    /// バトルマネージャー.
    /// </summary>
    private BattleManager m_Battle = null;

    /// <summary>
    /// 背景スクロール機能.
    /// </summary>
    private bool m_ScrollEnable = false;

    /// <summary>
    /// 基本スピード
    /// </summary>
    private float m_BaseSpeed = 1f;

    /// <summary>
    /// データ登録.
    /// </summary>
    /// <param name="battle">バトルマネージャー.</param>
    public void SetData(BattleManager battle)
    {
        m_Battle = battle;
    }

    /// <summary>
    /// 背景スクロールの有効化.
    /// </summary>
    /// <param name="enable">true: 背景を動かす false: スクロールさせない. </param>
    public void SetScrollEnable(bool enable, bool absoluteEnable = false)
    {
        // absoluteEnable bypasses m_ScrollLock, so a forced change still applies while scrolling
        // is locked.
        if (!absoluteEnable && m_ScrollLock)
        {
            return;
        }

        m_ScrollEnable = enable;
    }

    public void SetSpeed(float speed)
    {
        m_BaseSpeed = speed;
    }

    /// <summary>
    /// 背景位置セット.
    /// </summary>
    /// <param name="pos">座標</param>
    public void SetScrollPos(Vector3 pos)
    {
        // Moving by the difference keeps every connected transform at the same offset from the
        // background.
        Vector3 mv = pos - this.transform.localPosition;
        this.transform.localPosition += mv;

        if (m_Connects != null)
        {
            foreach (Transform t in m_Connects)
            {
                if (t != null)
                {
                    t.localPosition += mv;
                }
            }
        }

        // m_BGs is iterated without a null check, so it must be assigned. Each entry is a struct
        // copy, but objBG is a reference, so the tile's own transform is moved.
        foreach (BGData bd in m_BGs)
        {
            if (bd.loopEnable && bd.objBG != null)
            {
                bool loopEnable = bd.nextPos > 0f;

                // The wrap repeats until the tile is back in range, because one jump can leave it
                // several steps behind; the nextPos above 0 test keeps the loop from never
                // advancing.
                while (loopEnable)
                {
                    // 座標計算
                    Vector3 cp = this.transform.localPosition;

                    // With the background at y -1500, a tile at y 0 and size 1024, the sum is
                    // -476, which is below 0. With nextPos 2048 the tile moves to 2048, and -1500
                    // + 2048 + 1024 is positive, which ends the loop.
                    if (cp.y + (bd.objBG.transform.localPosition.y + bd.size) < 0f)
                    {
                        bd.objBG.transform.localPosition = new Vector3(bd.objBG.transform.localPosition.x, bd.objBG.transform.localPosition.y + bd.nextPos, bd.objBG.transform.localPosition.z);
                        loopEnable = true;
                    }
                    else
                    {
                        loopEnable = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 背景スクロール更新.
    /// </summary>
    public void Update()
    {
        // 有効であれば背景を動かす
        if (m_ScrollEnable)
        {
            // m_Battle must be set through SetData before scrolling is enabled. A speed of 5 at
            // base 1 with deltaTime 0.02 moves the background 0.1 units down in that frame.
            Vector3 v = Vector3.up * m_Battle.deltaTime * m_ScrollSpeed * m_BaseSpeed;
            this.transform.localPosition -= v;

            if (m_Connects != null)
            {
                foreach (Transform t in m_Connects)
                {
                    if (t != null)
                    {
                        t.localPosition -= v;
                    }
                }
            }
        }

        // ループのチェック
        foreach (BGData bd in m_BGs)
        {
            if (bd.loopEnable && bd.objBG != null)
            {
                // 座標計算
                Vector3 cp = this.transform.localPosition;

                // Here a tile wraps at most once per frame, unlike in SetScrollPos.
                if (cp.y + (bd.objBG.transform.localPosition.y + bd.size) < 0f)
                {
                    bd.objBG.transform.localPosition = new Vector3(bd.objBG.transform.localPosition.x, bd.objBG.transform.localPosition.y + bd.nextPos, bd.objBG.transform.localPosition.z);
                }
            }
        }
    }
}
