/*
 * Turns a single-finger drag on the battle screen into a chain of adjacent grid cells, spawns a
 * visible hand line and a hidden character line for each cell, and reports progress through the
 * LineFunc callbacks. FixedUpdate samples the touch every physics step to detect double taps and
 * to skip presses on the scroll button; the flag it sets is consumed by the next Update as a line
 * cancel. Update grows the chain through CreateJoinLine while the finger is down, and on release
 * either discards an unfinished chain or detaches a closed one. A chain starts on an OWN_SEL cell,
 * runs through NON cells, and closes with SELECT.END when it re-enters an OWN_SEL cell;
 * m_LineEnable then stays false until release. CreateTerritory takes a closed chain, finds the
 * enclosed territories through SearchTerritory and CheckTerritory, and adds them to
 * BattleTerritory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// バトル用のタッチ入力制御
/// </summary>
public class BattleTouch : DWBehaviour
{
    //Effect管理
    [DisplayName("エフェクト管理")]
    [SerializeField]
    private BattleEffectManager m_Effect;

    //テリトリー情報
    [DisplayName("テリトリー情報")]
    [SerializeField]
    private BattleTerritory m_Territory;

    //指でたどるラインのオブジェクト
    [DisplayName("指辿ったラインオブジェクト")]
    [SerializeField]
    private GameObject m_LineAsset;

    //キャラでたどるラインのオブジェクト
    [DisplayName("キャラ辿ったラインオブジェクト")]
    [SerializeField]
    private GameObject m_LineCharaAsset;

    //バリア用指でたどるラインのオブジェクト
    [DisplayName("バリア用指辿ったラインオブジェクト")]
    [SerializeField]
    private GameObject m_LineBarrierAsset;

    //バリア用キャラでたどるラインのオブジェクト
    [DisplayName("バリア用キャラ辿ったラインオブジェクト")]
    [SerializeField]
    private GameObject m_LineBarrierCharaAsset;

    //タッチ基点
    [DisplayName("タッチ基点")]
    [SerializeField]
    private Vector2 m_TouchBasic;

    //タッチ可能範囲(上と下のサイズ)
    [BeginGroup("タッチ可能範囲")]
    [DisplayName("タッチ可能範囲(上)")]
    [SerializeField]
    private float m_TouchLineUp;

    //上ラインオブジェクト
    [DisplayName("上ラインオブジェクト")]
    [SerializeField]
    private GameObject m_ObjTouchLineUp;

    //タッチ可能範囲(下)
    [DisplayName("タッチ可能範囲(下)")]
    [SerializeField]
    private float m_TouchLineDown;
    /// <summary>
    /// The up and down limits are vertical offsets in the space returned by GetInputPushPosition,
    /// which is screen pixels centred on the screen middle and scaled by pixelSizeAdjustment.
    /// Update tests them after subtracting m_TouchBasic, while FixedUpdate and CreateJoinLine test
    /// raw positions.
    /// </summary>
    [EndGroup]
    //下ラインオブジェクト
    [DisplayName("下ラインオブジェクト")]
    [SerializeField]
    private GameObject m_ObjTouchLineDown;

        #region 内部データ

    // ラインモード.
    public enum ELineMode
    {
        /// <summary>
        /// The mode picks which prefab pair CreateLineObject instantiates, and SetLineType rebuilds
        /// already drawn lines when it changes.
        /// </summary>
        eNormal = 0,  // 通常ライン.
        eBarrier = 1,  // バリアライン.
    }

    //ラインデータ
    public class LineObject
    {
        /// <summary>
        /// The hand line is null in the terminal entry that CreateGridLine appends when the chain
        /// closes, and the character line is created hidden.
        /// </summary>
        public BattleLine line;             //線
        public BattleLine lineChara;        //キャラ用線
        public int gridNo;                  //グリッドNo
        /// <summary>
        /// Grid-space position of the cell, taken from GetGridPos rather than from the touch.
        /// </summary>
        public Vector2 pos;                 //座標

        public LineObject(BattleLine ln, BattleLine lnc, int no, Vector2 ps)
        {
            line = ln;
            lineChara = lnc;
            gridNo = no;
            pos = ps;
        }
    }
    //ラインデータ(取得用)
    public List<LineObject> lineList { get { return m_LineList; } }

    //タイミング
    public BattleType.ETiming timing { get { return m_Timing; } }

    //タッチ無しフラグ(ドラグしていない)
    public bool nothingEnable { get { return m_NothingEnable; } }

    //リセットカウント
    public int tapCount { get { return m_TapCount; } }
    /// <summary>
    /// The cancel count rises when a drawable chain is released or cancelled, and the boxed count
    /// rises each time a chain closes. The tap count rises each time a start cell is found.
    /// </summary>
    public int cancelCount { get { return m_CancelCount; } }
    public int boxedCount { get { return m_BoxedCount; } }

    //タッチライン上
    public float touchLineUp { get { return m_TouchLineUp; } }

    // タッチライン下
    public float touchLineDown { get { return m_TouchLineDown; } }

        #endregion

    // ダブルクリック間隔.
    [DisplayName("ダブルクリック間隔")]
    [SerializeField]
    private float m_DoubleClickTime = 0.5f;
    // ダブルクリック範囲上下.
    [DisplayName("ダブルクリック範囲上下")]
    [SerializeField]
    private Vector2 m_DoubleClickUD = new Vector2(4, 4);
    // ダブルクリック範囲左右.
    [DisplayName("ダブルクリック範囲左右")]
    [SerializeField]
    private Vector2 m_DoubleClickLR = new Vector2(4, 4);

    // ラインデータ.
    private List<LineObject> m_LineList = new List<LineObject>();

    // グリッドオブジェクト.
    private BattleGrid m_BattleGrid = null;

    // 	入力有効フラグ.
    private bool m_InputEnable = false;

    // コールバック関数.
    private LineFunc m_Func = null;

    // 再チェックフラグ.
    private bool m_ReCheck = false;

    // ライン扱いフラグ.
    private bool m_LineEnable = true;

    // 未操作状態検出フラグ.
    private bool m_NothingEnable = true;

    // ラインの終点.
    private Vector3 m_LineEndPos = Vector3.zero;

    // タイミング.
    private BattleType.ETiming m_Timing = BattleType.ETiming.eNon;


    // タップカウント.
    private int m_TapCount = 0;

    // キャンセルカウント.
    private int m_CancelCount = 0;

    // 箱カウント.
    private int m_BoxedCount = 0;

    // 固定設定フラグ.
    private bool m_FixEnable = false;
    // 固定グリッドNo.
    private int[] m_FixGridNoList = null;

    // ライン演出用.
    private ELineMode m_LineMode = ELineMode.eNormal;

    //時間(ダブルクリック用)
    private float m_DoubleTime = 0;
    //ダブルクリック位置
    private Vector2 m_DoubleTouchPos = Vector2.zero;
    //ダブルクリック可能フラグ
    private bool m_DoubleTouchEnable = false;

    /// <summary>
    /// ゲーム開始処理
    /// </summary>
    public void Awake()
    {
        // The grid comes from the territory, so m_Territory must be assigned before Awake runs.
        // Every grid lookup in Update depends on this field.
        m_BattleGrid = m_Territory.battleGrid;

        //ゲーム時のみタッチ可能範囲設定
        m_ObjTouchLineUp.transform.localPosition = new Vector3(0,m_TouchLineUp,0);
        // The limit markers are moved to the same offsets the touch checks use, so what is shown
        // matches the usable band.
        m_ObjTouchLineDown.transform.localPosition = new Vector3(0, m_TouchLineDown, 0);
    }

    /// <summary>
    /// データ設定
    /// </summary>
    public void SetData(LineFunc func)
    {
        // Each callback field may be null, and every call site checks for null before invoking it.
        m_Func = func;
    }

    /// <summary>
    /// ライン演出設定.
    /// </summary>
    /// <param name="lineMode">ライン演出モード.</param>
    public void SetLineType(ELineMode lineMode)
    {
        // モード変更時のみ変更する.
        if (m_LineMode != lineMode)
        {
            // Existing lines are rebuilt before the new mode is stored, so cells added afterwards
            // through CreateLineObject also use the new mode.
            ChangeLine(lineMode);
        }

        m_LineMode = lineMode;
    }

    /// <summary>
    /// 線の固定処理
    /// </summary>
    public void SetFixData(int[] gridNoList)
    {
        m_FixEnable = true;
        // While fixed, CreateJoinLine accepts only the cell at index m_LineList.Count of this
        // array. The array must hold at least one entry by the time a first cell is picked.
        m_FixGridNoList = gridNoList;
    }

    /// <summary>
    /// 線の固定解除処理
    /// </summary>
    public void ClearFixData()
    {
        // The array is kept, so GetFixData still returns the last fixed list after the fix is
        // cleared.
        m_FixEnable = false;
    }

    /// <summary>
    /// 線の固定データ取得処理
    /// </summary>
    public int[] GetFixData()
    {
        return m_FixGridNoList;
    }

    /// <summary>
    /// 入力処理
    /// </summary>
    public void SetInputEnable(bool enable)
    {
        m_InputEnable = enable;
    }
    /// <summary>
    /// 入力状態の取得処理
    /// </summary>
    public bool GetInputEnable()
    {
        return m_InputEnable;
    }

    /// <summary>
    /// ラインの終点設定処理
    /// </summary>
    /// <param name="pos">座標</param>
    public void SetLineEndPosition(Vector3 pos)
    {
        m_LineEndPos = pos;
    }
    /// <summary>
    /// ラインの終点取得処理
    /// </summary>
    /// <returns></returns>
    public Vector3 GetLineEndPosition()
    {
        // With a non-empty chain, both branches return the grid-space position of the last entry.
        // Otherwise the method falls back to m_LineEndPos, which SetLineEndPosition sets or
        // CreateGridLine sets when the chain closes.
        if (m_LineList.Count > 0)
        {
            if (m_LineEnable)
            {
                return m_LineList[m_LineList.Count - 1].pos;
            }
            else
            {
                return m_LineList[m_LineList.Count - 1].pos;
            }
        }
        return m_LineEndPos;
    }
    /// <summary>
    /// 最後のライン取得処理
    /// </summary>
    public BattleLine CheckTouchLine()
    {
        // This returns nothing once the chain has closed, because the last entry is then the
        // terminal one with a null line and m_LineEnable is false.
        if (m_LineEnable && m_LineList.Count > 0)
        {
            return m_LineList[m_LineList.Count - 1].line;
        }
        return null;
    }

    /// <summary>
    /// メインループ
    /// </summary>
    public void Update()
    {
        // This is reset every frame and cleared only when a press inside the touch band is
        // processed, so it reports whether this frame drew anything.
        m_NothingEnable = true;
        if (!m_InputEnable) //入力状態でなければ実行しない
        {
            // A double tap seen while input is off is dropped, so it cancels no line later.
            m_DoubleTouchEnable = false;
            return;
        }

        bool pushCheck = false;
        Vector2 touchPos = GetInputPushPosition(ref pushCheck);//タップ位置取得

        // The double-tap flag is set in FixedUpdate and consumed here. The frame reports
        // eLineCancel and calls funcLineCancel, but m_LineList is left as it is.
        if(m_DoubleTouchEnable) //ダブルタッチの場合はライン処理を行わない
        {
            if(m_Func != null && m_Func.funcLineCancel != null)
            {
                m_Func.funcLineCancel();
            }
            pushCheck = false;
            m_Timing = BattleType.ETiming.eLineCancel;
            m_DoubleTouchEnable = false;
        }
        else if (pushCheck)
        {
            // After the chain closes or CancelLine runs, holding the finger does nothing until a
            // release re-arms drawing.
            if(!m_LineEnable)
            {
                m_Timing = BattleType.ETiming.eNon;
                return;
            }

            // Example: with m_TouchBasic (0,-100) and an upper limit of 400, a touch at y 320
            // gives an offset of 420. That touch is ignored.
            Vector2 pos = touchPos - m_TouchBasic;
            if (pos.y >= m_TouchLineUp || pos.y <= m_TouchLineDown)
            {
                return;
            }

            m_NothingEnable = false;
            CreateJoinLine(touchPos);//ラインの作成
            if (m_LineEnable)
            {
                if (m_LineList.Count > 0)
                {
                    if (m_LineList[m_LineList.Count - 1].line != null)
                    {
                        // This stretches the end of the last hand line to the finger, converted to
                        // grid space, so the open segment follows the drag.
                        TerminalLine(m_BattleGrid.GetScreenToGridPos(touchPos));//終端位置セット
                    }
                    //自陣で始まったら
                    if (m_Territory.CheckGrid(m_LineList[m_LineList.Count - 1].gridNo) == BattleTerritory.GRID_TYPE.OWN)
                    {
                        // CancelLine reads the touch again and, while the finger is down, destroys
                        // the whole chain and blocks drawing for the rest of this press.
                        CancelLine();
                    }
                }
            }
        }
        else
        {
            if (m_LineList.Count > 0)//コマンドがあれば
            {
                // On release, a chain that is still drawable is destroyed and reported through
                // funcLineNG. A closed chain is detached by assigning a new list instead, which
                // leaves the old list object, the one funcLineOK received, with its entries
                // intact.
                if (m_LineEnable)
                {
                    m_CancelCount++;
                    m_Timing = BattleType.ETiming.eLineCancel;
                    DeleteLine(m_LineList);
                    //コマンドを格納していない状態で終わった。
                    if (m_Func != null && m_Func.funcLineNG != null)
                    {
                        m_Func.funcLineNG();
                    }
                }
                else
                {
                    //すでに領域は確定している
                    m_LineList = new List<LineObject>();
                    m_Timing = BattleType.ETiming.eNon;
                }
            }
            else
            {
                m_Timing = BattleType.ETiming.eNon;
            }
            // Drawing is re-armed on every frame without a press, so the next press can start a
            // new chain.
            m_LineEnable = true;
        }
    }
    /// <summary>
    /// フレーム固定で行いたい処理
    /// </summary>
    public void FixedUpdate()
    {
        // This runs whether or not input is enabled. Update drops any double-tap flag it sets
        // while input is off.
        bool pushCheck = false;
        Vector2 touchPos = GetInputPushPosition(ref pushCheck);//タップ位置取得

        //範囲外の場合はクリック処理を行わない
        if (pushCheck)
        {
            //範囲外チェック
            if (touchPos.y >= m_TouchLineUp || touchPos.y <= m_TouchLineDown)
            {
                // Unlike Update, this test uses the raw centred position without subtracting
                // m_TouchBasic.
                pushCheck = false;
            }
            else
            {
                //スクロールボタンチェック
                //ダブルタッチ判定に引っ掛かるためManagerクラスに作るスクロールチェック方法は使用しない
                //スクロールボタンの上にあるかの判定
                //レイキャストを行い任意のコライダーにあたっているか判定
                //注意点:レイキャストを行い他のコライダーに衝突していたら
                //       判定されない。

                Vector2 touchWorldPos = GetInputPushWorldPosition(ref pushCheck);
                // A ray is cast from the UI camera through the raw pixel position. If the first
                // collider hit is named ScrollButton_01, the press does not count as a tap, and
                // other colliders in front of it hide it from this test.
                if(UICamera.currentCamera != null)
                {
                    var ray = UICamera.currentCamera.ScreenPointToRay(touchWorldPos);// UIロード用のカメラを参照
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                    {
                        if(hit.collider.name == "ScrollButton_01")
                        {
                            pushCheck = false;
                        }
                    }
                }
            }
        }

        // m_DoubleTime is reset to 0 on every step the finger is down and grows only while it is
        // up, so a hold never counts because the time must be above 0. Time.deltaTime inside
        // FixedUpdate is the fixed step. LR.x and LR.y are the left and right tolerances, and UD.x
        // and UD.y the lower and upper ones. Example: a previous tap at (100,50), then a new one
        // at (103,48) after 0.3s with a window of 0.5 and tolerances of 4: 100 lies within 99 to
        // 107 and 50 within 44 to 52, so it is a double tap.
        if (pushCheck)
        {
            //ダブルタッチ処理
            if (m_DoubleTime > 0 &&
                m_DoubleTime <= m_DoubleClickTime &&
                m_DoubleTouchPos.x >= touchPos.x - m_DoubleClickLR.x &&
                m_DoubleTouchPos.x <= touchPos.x + m_DoubleClickLR.y &&
                m_DoubleTouchPos.y >= touchPos.y - m_DoubleClickUD.x &&
                m_DoubleTouchPos.y <= touchPos.y + m_DoubleClickUD.y)
            {
                m_DoubleTouchEnable = true;
            }
            m_DoubleTouchPos = touchPos;
            m_DoubleTime = 0;
        }
        else
        {
            m_DoubleTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// タップライン作成の処理
    /// </summary>
    private void CreateJoinLine(Vector2 touchPos)
    {
        // A single frame can add several cells, each a neighbour of the last, until no cell
        // qualifies, a check below fails, or the chain closes.
        m_Timing = BattleType.ETiming.eLine;
        SELECT select = SELECT.DISABLE;
        do
        {
            int gridNo = -1;
            if (m_LineList.Count > 0) //一つ目でない場合
            {
                // The candidate is either the neighbour toward the finger or the last cell itself.
                // The last cell makes CheckSelectGrid return DISABLE unless a recheck is pending,
                // which ends the loop.
                gridNo = GetNearGridNo(touchPos, m_LineList[m_LineList.Count - 1]);
            }
            else
            {
                //タッチ位置に近い選択可能なグリッドを取得
                gridNo = GetTouchGridNo(touchPos);
                if (gridNo >= 0) //グリッド取得
                {
                    // This counts every start cell found, including one later rejected by the
                    // band, fixed-list or debris checks below.
                    m_TapCount++;
                }
            }
            if (gridNo < 0)//どれか制限に引っかかる
            {
                break;
            }

            // The candidate cell must also lie inside the touch band, measured in the same raw
            // centred screen space as the limits.
            Vector2 gridPos = m_BattleGrid.GetGridPosToScreen(m_BattleGrid.GetGridPos(gridNo)); // 画面座標に変換してからタッチ範囲と比較する.
            if (gridPos.y >= m_TouchLineUp || gridPos.y <= m_TouchLineDown)
            {
                break;
            }

            bool check = false;
            int checkNo = 0;
            // In fixed mode the chain must follow m_FixGridNoList in order, with index
            // m_LineList.Count as the next expected cell. Past the end of the array, the expected
            // number falls back to 0.
            if (m_FixEnable)
            {
                if (m_LineList.Count > 0) //一つ目でない場合
                {
                    check = false;
                    checkNo = 0;
                    if (m_FixGridNoList.Length > m_LineList.Count)
                    {
                        checkNo = m_FixGridNoList[m_LineList.Count];
                    }
                    if (checkNo == gridNo)
                    {
                        check = true;
                    }
                    //固定情報と不一致
                    if (!check)
                    {
                        break;
                    }
                }
                else
                {
                    //固定情報と不一致
                    if (m_FixGridNoList[0] != gridNo)
                    {
                        break;
                    }
                }
            }
            //瓦礫のグリッドなら選択禁止
            if (m_BattleGrid.CheckGridAttributeDebris(gridNo))
            {
                break;
            }

            Vector2 pos = m_BattleGrid.GetGridPos(gridNo);
            select = CreateGridLine(gridNo, pos);
            if (select == SELECT.END)
            {
                // A closed chain is counted, and the frame's timing becomes eLineEnd instead of
                // eLine.
                m_BoxedCount++;
                m_Timing = BattleType.ETiming.eLineEnd;
                break;
            }
        }
        while (select == SELECT.ENABLE);
    }

    /// <summary>
    /// グリッド情報チェック
    /// </summary>
    private SELECT CreateGridLine(int gridNo, Vector2 pos)
    {
        // The recheck flag is used once and cleared straight away, so it relaxes only the next
        // check.
        SELECT select = CheckSelectGrid(gridNo, m_LineList, m_ReCheck);
        m_ReCheck = false;
        if (select == SELECT.ENABLE)
        {
            if (m_LineList.Count <= 0)
            {
                // The first cell gets its own line pair. funcLineStart then receives the one-entry
                // list.
                m_LineList.Add(CreateLineObject(gridNo, pos));
                m_BattleGrid.SetGridAnim(gridNo, 0);
                SEPlayer.Play("SE_SE_0005_1", 1, 1, null);
                if (m_Func != null && m_Func.funcLineStart != null)
                {
                    m_Func.funcLineStart(m_LineList);
                }
            }
            else
            {
                // The previous hand line's end is pinned to the new cell before the new entry,
                // whose line starts at pos, is appended.
                TerminalLine(pos);
                m_LineList.Add(CreateLineObject(gridNo, pos));
                m_BattleGrid.SetGridAnim(gridNo, 0);
                if (m_Func != null && m_Func.funcLineNext != null)
                {
                    m_Func.funcLineNext(m_LineList);
                }
            }
        }
        else if (select == SELECT.END)
        {
            TerminalLine(pos);
            // The terminal entry has no lines. Code that walks the list (DeleteLine, ChangeLine,
            // CheckTouchLine) has to expect nulls here.
            m_LineList.Add(new LineObject(null, null, gridNo, pos));
            m_LineEnable = false;
            m_LineEndPos = pos;
            m_BattleGrid.SetGridAnim(gridNo, 0);

            if (m_Func != null && m_Func.funcLineOK != null)
            {
                // funcLineOK receives the live list, including the terminal entry. Update later
                // replaces m_LineList rather than clearing this object.
                m_Func.funcLineOK(m_LineList);
            }
        }
        return select;
    }

    /// <summary>
    /// ラインオブジェクト作成処理
    /// </summary>
    private LineObject CreateLineObject(int gridNo, Vector2 pos)
    {
        BattleLine line, lineChara;
        // The character line is always created hidden. Only the hand line is shown by default.
        if (m_LineMode == ELineMode.eBarrier)
        {
            line = CreateLine(BattleLine.LineType.BarrierHand, pos);
            lineChara= CreateLine(BattleLine.LineType.BarrierChara, pos, false);
        }
        else
        {
            line = CreateLine(BattleLine.LineType.Hand, pos);
            lineChara = CreateLine(BattleLine.LineType.Chara, pos,false);
        }
        return new LineObject(line, lineChara, gridNo, pos);
    }

    /// <summary>
    /// ラインを変更.
    /// </summary>
    private void ChangeLine(ELineMode lineMode)
    {
        // For each entry, a line whose type differs from the target is rebuilt: a new object takes
        // the old start, end and visibility, and then the old object is destroyed. Terminal
        // entries with null lines are skipped.
        foreach (LineObject lineObj in m_LineList)
        {
            BattleLine.LineType lineType, charaType;

            if (lineMode == ELineMode.eBarrier)
            {
                lineType = BattleLine.LineType.BarrierHand;
                charaType = BattleLine.LineType.BarrierChara;
            }
            else
            {
                lineType = BattleLine.LineType.Hand;
                charaType = BattleLine.LineType.Chara;
            }

            // 線を替える.
            if (lineObj.line != null && lineObj.line.type != lineType)
            {
                BattleLine line = CreateLine(lineType, lineObj.pos);
                line.SetPosition(lineObj.line.startPos, lineObj.line.endPos);
                line.SetView(lineObj.line.IsView());

                GameObject.Destroy(lineObj.line.gameObject);
                lineObj.line = line;
            }

            // キャラ用線を変える.
            if (lineObj.lineChara != null && lineObj.lineChara.type != charaType)
            {
                BattleLine lineChara = CreateLine(charaType, lineObj.pos, false);
                lineChara.SetPosition(lineObj.lineChara.startPos, lineObj.lineChara.endPos);
                lineChara.SetView(lineObj.lineChara.IsView());

                GameObject.Destroy(lineObj.lineChara.gameObject);
                lineObj.lineChara = lineChara;
            }
        }
    }

    /// <summary>
    /// ライン作成
    /// </summary>
    private BattleLine CreateLine(BattleLine.LineType type, Vector2 pos, bool viewEnable = true)
    {
        GameObject lineAsset = null;
        // Any type not listed falls back to the plain hand prefab.
        switch (type)
        {
            case BattleLine.LineType.Chara:
                lineAsset = m_LineCharaAsset;
                break;
            case BattleLine.LineType.BarrierHand:
                lineAsset = m_LineBarrierAsset;
                break;
            case BattleLine.LineType.BarrierChara:
                lineAsset = m_LineBarrierCharaAsset;
                break;
            case BattleLine.LineType.Hand:
            default:
                lineAsset = m_LineAsset;
                break;
        }

        // Lines are parented under the grid's transform, and each one reports collisions back
        // through CallLineTriggerEnter.
        GameObject obj = ObjectManager.Instantiate(lineAsset, m_BattleGrid.transform);

        BattleLine line = obj.GetComponent<BattleLine>();
        line.SetData(type, CallLineTriggerEnter, pos);
        line.SetView(viewEnable);

        return line;
    }

    /// <summary>
    /// ラインの終端にする座標設定
    /// </summary>
    private void TerminalLine(Vector2 pos)
    {
        // This moves point 1, the end, of the last entry's hand line. The caller must make sure
        // that entry is not a terminal one with a null line.
        m_LineList[m_LineList.Count - 1].line.SetPosition(1, pos);
    }
    /// <summary>
    /// ラインキャンセル実行
    /// </summary>
    public void CancelLine()
    {
        bool pushCheck = false;
        GetInputPushPosition(ref pushCheck);//タップ位置取得
        if (pushCheck && m_LineEnable)
        {
            // A cancel happens only while a finger is down and the chain is still drawable.
            DeleteLine(m_LineList);
            m_CancelCount++;
            m_Timing = BattleType.ETiming.eLineCancel;
            m_LineEnable = false;
        }
    }
    /// <summary>
    /// ラインリスト削除
    /// </summary>
    public void DeleteLine(List<LineObject> lineList)
    {
        // Grid animation 1 is applied only to entries that own lines. Terminal entries are
        // skipped, and the passed list is then cleared in place.
        foreach (LineObject list in lineList)
        {
            if (list.line != null)
            {
                m_BattleGrid.SetGridAnim(list.gridNo, 1);
                Destroy(list.line.gameObject);
                Destroy(list.lineChara.gameObject);
            }
        }
        lineList.Clear();
    }

    /// <summary>
    /// 状態を再チェックを行う処理
    /// </summary>
    public void ReCheck()
    {
        // The next CheckSelectGrid call may then accept the same cell as the last one.
        m_ReCheck = true;
    }

    /// <summary>
    /// 直近のグリッドNo取り出し
    /// </summary>
    private int GetNearGridNo(Vector2 toucnPos, LineObject lineObj)
    {
        // Atan2(x, y) measures the angle from the +y axis toward +x, so up is 0 and right is π/2.
        // Example: the finger sits 10 units right of the current cell and the right neighbour is
        // 60 units away, 50 from the finger. The current cell is nearer, so it is returned and the
        // join loop stops.
        Vector2 pos = m_BattleGrid.GetScreenToGridPos(toucnPos);
        Vector2 dir = (pos - lineObj.pos).normalized;

        float angle = (float)Math.Atan2(dir.x, dir.y);
        int gridNo = m_BattleGrid.GetGridDirAdjoin(lineObj.gridNo, angle);
        if (Vector2.Distance(lineObj.pos, pos) < Vector2.Distance(m_BattleGrid.GetGridPos(gridNo), pos))
        {
            return lineObj.gridNo;
        }
        return gridNo;
    }

    /// <summary>
    /// タップしたグリッドNo取り出し
    /// </summary>
    /// <param name="toucnPos"></param>
    /// <returns></returns>
    private int GetTouchGridNo(Vector2 toucnPos)
    {
        // Every energy object index within 128 grid units of the touch is scanned. The nearest one
        // whose grid number passes CheckSelectGrid wins, which for an empty chain means an OWN_SEL
        // cell. The method returns -1 if none qualifies.
        Vector2 pos = m_BattleGrid.GetScreenToGridPos(toucnPos);
        float nearDis = float.MaxValue;
        int gridNo = -1;
        int gridObjMax = m_BattleGrid.GridNum();

        for (int gridNow = 0; gridNow < gridObjMax; gridNow++)
        {
            float dis = Vector2.Distance(m_BattleGrid.GetEnergyObjectIndex2Pos(gridNow), pos);
            if (dis < 128f)
            {
                if (dis < nearDis)
                {
                    int no = m_BattleGrid.GetEnergyObjectIndex2No(gridNow);
                    if (no < 0)
                    {
                        continue;
                    }
                    //選択可能なグリッドのみ対象とする
                    SELECT select = CheckSelectGrid(no, m_LineList, m_ReCheck);
                    if (select == SELECT.ENABLE)
                    {
                        nearDis = dis;
                        gridNo = m_BattleGrid.GetEnergyObjectIndex2No(gridNow);
                    }
                }
            }
        }
        return gridNo;
    }

    /// <summary>
    /// 領域処理
    /// </summary>
    public Vector3i[] CreateTerritory(List<LineObject> lineList)
    {
        // The chain is turned into territories, which are added to BattleTerritory before the same
        // array is returned to the caller.
        Vector3i[] list = SearchTerritory(lineList);

        m_Territory.AddTerritory(list);
        SEPlayer.Play("SE_SE_0008", 1, 1, null);

        return list;
    }

    /// <summary>
    /// テリトリー検索処理
    /// </summary>
    private Vector3i[] SearchTerritory(List<LineObject> lineList)
    {
        //矩形サイズ取得
        Vector4 rectVec = GetLineRect(lineList);

        //Yのグリッド領域取得
        Vector2i wh = m_BattleGrid.GetWHGridNo(rectVec.y, rectVec.w - 1);

        // The first pass collects candidate territories in the rows spanned by the chain's box.
        // Cells inside the box's x range add their left and right territories. Cells outside add
        // only the neighbour facing the box, and only if that neighbour's z cell reaches into the
        // box. Territories that are already owned are left out.
        List<TerritoryCheck> checkList = new List<TerritoryCheck>();

        //Y領域に存在するテリトリーのチェック
        for (int gridNo = wh.x; gridNo < wh.y; gridNo++)
        {
            Vector2i g = (Vector2i)m_BattleGrid.GetGridPos(gridNo);
            if (g.x >= rectVec.x && g.x <= rectVec.z)
            {
                Vector3i t = new Vector3i(0, 0, 0);
                if (m_Territory.GetGrid2Territory(gridNo, BattleTerritory.ELR.eLeft, ref t))
                {
                    //重複チェック
                    if (!m_Territory.SearchTerritory(t))
                    {
                        checkList.Add(new TerritoryCheck(t));
                    }
                }
                Vector3i t2 = new Vector3i(0, 0, 0);
                if (m_Territory.GetGrid2Territory(gridNo, BattleTerritory.ELR.eRight, ref t2))
                {
                    //重複チェック
                    if (!m_Territory.SearchTerritory(t2))
                    {
                        checkList.Add(new TerritoryCheck(t2));
                    }
                }
            }
            else if(g.x < rectVec.x)
            {
                //左の隣接をチェック
                Vector3i t2 = new Vector3i(0, 0, 0);
                if (m_Territory.GetGrid2Territory(gridNo, BattleTerritory.ELR.eRight, ref t2))
                {
                    //隣接先がY領域にあり、重複チェック
                    Vector2i gc = (Vector2i)m_BattleGrid.GetGridPos(t2.z);
                    // Each outer branch tests gc.x against the box edge on its own side.
                    if (gc.x >= rectVec.x && !m_Territory.SearchTerritory(t2))
                    {
                        checkList.Add(new TerritoryCheck(t2));
                    }
                }
            }
            else if (g.x > rectVec.z)
            {
                //右の隣接をチェック
                Vector3i t2 = new Vector3i(0, 0, 0);
                if (m_Territory.GetGrid2Territory(gridNo, BattleTerritory.ELR.eLeft, ref t2))
                {
                    //隣接先がY領域にあり、重複チェック
                    Vector2i gc = (Vector2i)m_BattleGrid.GetGridPos(t2.z);
                    if (gc.x <= rectVec.z && !m_Territory.SearchTerritory(t2))
                    {
                        checkList.Add(new TerritoryCheck(t2));
                    }
                }
            }
        }

        // The second pass walks each candidate with CheckTerritory and keeps the ones that stay
        // enabled and touch the chain.
        int count = 0;
        HistoryData historyData = new HistoryData();

        //領域チェック
        foreach (TerritoryCheck check in checkList)
        {
            // Each walk starts its history with the candidate and its current lineEnable.
            historyData.Set(check);
            CheckTerritory(check, historyData, checkList , lineList);
            foreach (TerritoryCheck history in historyData.list)
            {
                // Every territory visited in this walk takes the candidate's outcome. Later
                // candidates that were already visited return early because their state is OK.
                history.enable = check.enable;
                history.lineEnable = historyData.lineEnable;
            }
            if (check.enable && check.lineEnable)
            {
                count++;
            }
            historyData.Clear();
        }
        // The kept territories are counted first and then copied, so the array has exactly the
        // right size.
        Vector3i[] list = new Vector3i[count];
        int no = 0;

        foreach (TerritoryCheck check in checkList)
        {
            if (check.enable && check.lineEnable)
            {
                list[no] = check.ter;
                no++;
            }
        }

        return list;
    }

    /// <summary>
    /// ライン情報の枠取得
    /// </summary>
    private Vector4 GetLineRect(List<LineObject> lineList)
    {
        // Packed as x=minX, y=minY, z=maxX, w=maxY, starting inverted so the first point sets
        // every edge.
        Vector4 rect = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
        foreach (LineObject o in lineList)
        {
            if (o.pos.x < rect.x)
            {
                rect.x = o.pos.x;
            }
            if (o.pos.x > rect.z)
            {
                rect.z = o.pos.x;
            }

            if (o.pos.y < rect.y)
            {
                rect.y = o.pos.y;
            }
            if (o.pos.y > rect.w)
            {
                rect.w = o.pos.y;
            }
        }


        // SearchGrid runs from the chain's first cell to its last and fills both lists. Only the
        // cells in questList widen the box, and lineList must not be empty.
        List<int> debrisList = new List<int>();
        List<int> questList = new List<int>();
        //瓦礫の取得
        m_Territory.SearchGrid(lineList[0].gridNo, -1, lineList[lineList.Count - 1].gridNo, debrisList, questList);
        foreach (int gridNo in questList)
        {
            Vector2 pos = m_BattleGrid.GetGridPos(gridNo);
            if (pos.x < rect.x)
            {
                rect.x = pos.x;
            }
            if (pos.x > rect.z)
            {
                rect.z = pos.x;
            }

            if (pos.y < rect.y)
            {
                rect.y = pos.y;
            }
            if (pos.y > rect.w)
            {
                rect.w = pos.y;
            }
        }

        // This is the grid-space position of the lower touch limit, used as a floor for the box.
        Vector2 area = m_BattleGrid.GetScreenToGridPos(new Vector2(0, m_TouchLineDown));//画面座標

        // The floor lies one cell below the lower limit. Example: area.y -300 with a cell height
        // of 60 gives -360. A box bottom of -400 is raised to -360, and a bottom of -200 is also
        // set to -360 when questList is empty.
        if (rect.y < area.y - m_BattleGrid.gridSize.y) //画面寄りならY軸は矩形サイズを限定する。
        {
            rect.y = area.y - m_BattleGrid.gridSize.y;
        }
        else if (questList.Count <= 0)
        {
            rect.y = area.y - m_BattleGrid.gridSize.y;
        }
        return rect;
    }

    /// <summary>
    /// テリトリーチェックの処理
    /// </summary>
    private bool CheckTerritory(TerritoryCheck terCheck, HistoryData historyData, List<TerritoryCheck> terCheckList, List<LineObject> lineList)
    {
        // The state moves NON, then RUN, then OK. Meeting a territory that is still RUN returns
        // false, which cuts cycles, and the caller then keeps its own result.
        if (!terCheck.enable) //テリトリー禁止
        {
            return true;
        }
        if (terCheck.check == TERRITORY_CHECK.OK)
        {
            return true;
        }
        if (terCheck.check == TERRITORY_CHECK.RUN)
        {
            return false;
        }
        terCheck.check = TERRITORY_CHECK.RUN;

        //テリトリーの辺とラインのチェック
        for (int line = 0; line < 3; line++)
        {
            // For each of the three edges: if the edge's two cells are consecutive in the chain,
            // the whole walk counts as touching the line. Otherwise the territory across that edge
            // is examined.
            Vector2i lineNo = m_Territory.GetTerritoryLine(terCheck.ter, line);
            if (CheckLine(lineNo.x, lineNo.y, lineList))
            {//辺のグリッドがラインで使われている
                historyData.lineEnable = true;
                continue;
            }
            else
            {//次の領域取得
                Vector3i next = new Vector3i(0, 0, 0);
                if (m_Territory.GetTerritoryAdjoin(terCheck.ter, line, ref next))
                {
                    //辺のグリッドが自領域なら飛ばす
                    if (m_Territory.GetGridTerritory(lineNo.x) && m_Territory.GetGridTerritory(lineNo.y))
                    {
                        // An edge whose two cells are owned, with a neighbour that is already
                        // territory, counts as closed.
                        if (m_Territory.SearchTerritory(next))
                        {
                            continue;
                        }
                    }


                    //次の領域が画面外ならそれ以上チェックしない
                    Vector2 area = m_BattleGrid.GetScreenToGridPos(new Vector2(0, m_TouchLineDown));//画面座標
                    Vector2 nextPos = m_BattleGrid.GetGridPos(next.x);
                    // A neighbour below the band floor is not followed, so the region may extend
                    // off screen.
                    if (nextPos.y < area.y - m_BattleGrid.gridSize.y)
                    {
                        continue;
                    }

                    TerritoryCheck s = SearchTerritoryCheck(terCheckList, next);
                    //次の領域には拡張できない
                    if (s == null)
                    {
                        // The region leaks into a territory that is not a candidate, so this one
                        // is disabled and its state settled.
                        terCheck.enable = false;
                        terCheck.check = TERRITORY_CHECK.OK;
                        return true;
                    }

                    //上記に合わず
                    historyData.list.Add(s);
                    // The neighbour's enable value is copied only when its check finishes. A
                    // disabled result stops this territory at once.
                    if (CheckTerritory(s, historyData, terCheckList, lineList))//次の領域チェックで
                    {//チェック完了なら結果を引き継ぐ
                        terCheck.enable = s.enable;
                        if (!terCheck.enable)
                        {
                            terCheck.check = TERRITORY_CHECK.OK;
                            return true;
                        }
                    }
                }
            }
        }
        terCheck.check = TERRITORY_CHECK.OK;
        return true;
    }

    /// <summary>
    /// テリトリー比較
    /// </summary>
    private TerritoryCheck SearchTerritoryCheck(List<TerritoryCheck> terCheckList, Vector3i ter)
    {
        // The first candidate equal to the given territory is returned, or null if there is none.
        foreach (TerritoryCheck check in terCheckList)
        {
            if (check.ter == ter)
            {
                return check;
            }
        }
        return null;
    }

    /// <summary>
    /// グリッド情報チェック
    /// </summary>
    private SELECT CheckSelectGrid(int gridNo, List<LineObject> lineList , bool reCheck = false)
    {
        // With a chain under way, the last cell (unless rechecking), OWN cells and cells already
        // joined to the last cell are rejected. A NON cell continues the chain. An OWN_SEL cell
        // closes it once the chain has two or more entries, or with a single entry only when it
        // lies outside the start cell's territory.
        if (lineList.Count > 0) //グリッドチェック
        {
            if (!reCheck && gridNo == lineList[lineList.Count - 1].gridNo)//直前はチェックから抜ける            
            {
                return SELECT.DISABLE;
            }

            BattleTerritory.GRID_TYPE gt = m_Territory.CheckGrid(gridNo);
            //自領域はチェックから抜ける
            if (gt == BattleTerritory.GRID_TYPE.OWN)
            {
                return SELECT.DISABLE;
            }
            //現在選択しているいずれかのラインとかぶらない
            if (!CheckLine(gridNo, lineList))
            {
                if (gt == BattleTerritory.GRID_TYPE.NON)
                {
                    return SELECT.ENABLE;
                }
                else if (gt == BattleTerritory.GRID_TYPE.OWN_SEL)//自陣に入ってきたら
                {
                    if (lineList.Count > 1)
                    {
                        return SELECT.END;
                    }
                    //始点と同じ領域でなければ
                    if (!(m_Territory.SearchTerritoryTwoGrid(lineList[0].gridNo, gridNo)))
                    {
                        return SELECT.END;
                    }
                }
            }
        }
        else
        {
            // An empty chain may start only on an OWN_SEL cell.
            BattleTerritory.GRID_TYPE gt = m_Territory.CheckGrid(gridNo);
            if (gt == BattleTerritory.GRID_TYPE.OWN_SEL)
            {
                return SELECT.ENABLE;
            }
        }
        return SELECT.DISABLE;
    }

    public bool CheckLine(int gridNo, List<LineObject> lineList)
    {
        // This tests whether gridNo and the chain's last cell are consecutive anywhere in the
        // chain, so the list must not be empty.
        return CheckLine(gridNo, lineList[lineList.Count - 1].gridNo, lineList);
    }

    public bool CheckLine(int gridNo, int gridNo2, List<LineObject> lineList)
    {
        // Example: for the chain 5, 6, 7, the call CheckLine(6, 7, ...) is true because 7 follows
        // 6, while CheckLine(5, 7, ...) is false.
        for (int n = 0; n < lineList.Count; n++)
        {
            if (lineList[n].gridNo == gridNo)
            {
                //１つ前と一致なら途中なので有効
                if (n > 0 && gridNo2 == lineList[n - 1].gridNo)
                {
                    return true;
                }
                //一つ後と一致なら途中なので有効
                if (n + 1 < lineList.Count && gridNo2 == lineList[n + 1].gridNo)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 押下位置の取得
    /// </summary>
    public Vector2 GetInputPushPosition(ref bool pushCheck)
    {
        Vector2 mousePos = Vector2.zero;
        
        // Only exactly one touch in the Began, Moved or Stationary phase counts, so a second
        // finger or a lifted finger reads as no press. The mouse is not read.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began
            || Input.GetTouch(0).phase == TouchPhase.Moved
            || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                mousePos = Input.GetTouch(0).position;
                pushCheck = true;
            }
        }

        // The position is centred on the screen middle and scaled by pixelSizeAdjustment. Example:
        // on a 1080x1920 screen, a touch at (540,1160) with a scale of 1 gives (0,200). The
        // current scene must be an AppSceneBase.
        AppSceneBase appScene = SceneManager.CurrentScene as AppSceneBase;
        var PixelSize = appScene.UIRoot.pixelSizeAdjustment;
        return new Vector2((mousePos.x - Screen.width / 2) * PixelSize, (mousePos.y - Screen.height / 2) * PixelSize);
    }

    /// <summary>
    /// コライダーへのレイ投射用の押下位置取得
    /// </summary>
    public Vector2 GetInputPushWorldPosition(ref bool pushCheck)
    {
        // This returns raw pixel coordinates, which is the form ScreenPointToRay expects.
        Vector2 mousePos = Vector2.zero;

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began
            || Input.GetTouch(0).phase == TouchPhase.Moved
            || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                mousePos = Input.GetTouch(0).position;
                pushCheck = true;
            }
        }
        return mousePos;
    }

    /// <summary>
    /// ラインとの衝突判定
    /// </summary>
    private void CallLineTriggerEnter(Collider other,BattleLine line)
    {
        // Enemy bullets and enemies are both forwarded to the same funcLineHit, together with the
        // line that was struck.
        if (other.gameObject.CompareTag("BulletEnemy"))
        {
            if(m_Func != null && m_Func.funcLineHit != null)
            {
                m_Func.funcLineHit(other, line);
            }
        }
        else if (other.gameObject.CompareTag("Enemy"))
        {
            if (m_Func != null && m_Func.funcLineHit != null)
            {
                m_Func.funcLineHit(other, line);
            }
        }
    }

    /// <summary>
    /// Holds the per-candidate state for SearchTerritory. The constructor starts each candidate as
    /// enabled, unchecked and not touching the chain.
    /// </summary>
    public class TerritoryCheck
    {
        public Vector3i ter;                        //領域
        public bool enable;                         //有効か
        public bool lineEnable;                     //ライン有効か
        public TERRITORY_CHECK check;               //領域チェック状態

        //コンストラクタ
        public TerritoryCheck(Vector3i tr)
        {
            ter = tr;
            enable = true;
            lineEnable = false;
            check = TERRITORY_CHECK.NON;
        }
    }

    /// <summary>
    /// Holds the territories visited in one walk from a candidate. lineEnable starts from the
    /// candidate and turns true when any edge along the walk lies on the chain.
    /// </summary>
    public class HistoryData
    {
        public List<TerritoryCheck> list;           //領域リスト
        public bool lineEnable;                     //領域ライン有効
        //コンストラクタ
        public HistoryData()
        {
            list = new List<TerritoryCheck>();
            lineEnable = false;
        }
        public void Set(TerritoryCheck ter)
        {
            list.Add(ter);
            lineEnable = ter.lineEnable;
        }
        public void Clear()
        {
            list.Clear();
            lineEnable = false;
        }
    }

    /// <summary>
    /// Every field is optional, and the chain callbacks receive the live m_LineList.
    /// </summary>
    public class LineFunc
    {
        //ライン始点呼び出し
        public System.Action<List<LineObject>> funcLineStart;
        //ラインセグメント呼び出し
        public System.Action<List<LineObject>> funcLineNext;
        //ライン終点呼び出し
        public System.Action<List<LineObject>> funcLineOK;
        //ラインキャンセル呼び出し
        public System.Action funcLineNG;
        //ラインの敵との当たり判定呼び出し
        public System.Action<Collider, BattleLine> funcLineHit;
        //ダブルクリックの時のライン引き中止処理
        public System.Action funcLineCancel;
    }

    //グリッド選択状態
    public enum SELECT
    {
        /// <summary>
        /// DISABLE stops the join loop without adding a cell, ENABLE adds the cell and keeps
        /// looping, and END adds a terminal entry and closes the chain.
        /// </summary>
        DISABLE = 0,                            //リセット
        ENABLE = 1,                             //続きOK
        END = 2,                                //終了&ラインOK
    }
    //領域チェック状態
    public enum TERRITORY_CHECK
    {
        /// <summary>
        /// RUN marks a territory as being on the current recursion path, so meeting it again ends
        /// that branch.
        /// </summary>
        NON = 0,                                //未チェック
        RUN = 1,                                //実行中
        OK = 2,                                 //確認済み
    }
}
