/*
 * Runs AI script jobs by number: Run looks up a handler by jobNo and passes it the job's
 * parameters (jobParam1 to jobParam4) and the per-action state. Handlers move or turn the actor
 * through its TransformController, read and write the action's variables and valuePos register,
 * command the first enemy's attacks, or jump and push return points through AIControl. Some jobs
 * work in pairs: 051 to 054 only store a position in valuePos, and 019 or 020 must run after them
 * to move there. Each handler returns true only while it holds execution (a taken jump, a wait or
 * a playing animation) and false once its work is done.
 */
namespace AI
{
    /// <summary>
    /// AI ジョブ関数.
    /// </summary>
    public class AIJobFunc
    {
        /// <summary>
        /// ジョブ実行関数
        /// </summary>
        /// <param name="job">AI情報データ</param>
        /// <param name="action">AIアクションデータ</param>
        /// <returns></returns>
        public delegate bool JobFunc(AIJobData job, AICtrlAction action);

        /// <summary>
        /// AI敵管理クラス
        /// </summary>
        private AIControl m_AICtrl = null;
        /// <summary>
        /// バトルマネージャー
        /// </summary>
        private BattleManager m_Battle = null;
        /// <summary>
        /// ジョブ関数リスト
        /// </summary>
        private JobFunc[] m_JobFunc = null;

        public AIJobFunc()
        {
            // The table is indexed by jobNo, so an entry's position is its job number: 100 slots,
            // 0 to 99, with every unassigned number mapped to Job000, which does nothing and
            // returns false. Inserting or removing an entry shifts every later job number.
            m_JobFunc = new JobFunc[]
            {
                Job000, Job001, Job002, Job003, Job004,
                Job000, Job006, Job007, Job000, Job009,
                Job000, Job011, Job012, Job013, Job014,
                Job015, Job000, Job017, Job018, Job019,
                Job020, Job000, Job000, Job000, Job000,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job031, Job032, Job033, Job034,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job051, Job052, Job053, Job054,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job061, Job062, Job063, Job000,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job071, Job072, Job073, Job074,
                Job075, Job076, Job077, Job078, Job000,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job000, Job000, Job000, Job000,
                Job000, Job091, Job000, Job000, Job000,
                Job000, Job000, Job000, Job000, Job000,
            };
        }

        /// <summary>
        /// データを登録.
        /// </summary>
        /// <param name="ctrl">AIコントローラー</param>
        /// <param name="aiData">AIデータ</param>
        public virtual void SetData(AIControl ctrl, AIInfo aiData, BattleManager battle)
        {
            // Only the controller and battle manager are kept. Most jobs use m_Battle without a
            // null check, so this must run before Run reaches them; Job001 and Job009 instead
            // return false while m_AICtrl is null.
            m_AICtrl = ctrl;
            m_Battle = battle;
        }

        /// <summary>
        /// ジョブ実行.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public virtual bool Run(AIJobData job, AICtrlAction action)
        {
            // jobNo is used directly as the array index, so a value outside 0 to 99 throws
            // IndexOutOfRangeException. The handler's boolean is passed straight back: true from
            // Job001 after a jump, from Job006 while waiting and from Job007 while animating,
            // false from all the others.
            return m_JobFunc[job.jobNo](job, action);
        }

        // 矩形内位置を計算
        public UnityEngine.Vector3 CalcRectPos(UnityEngine.Rect boundRect, UnityEngine.Vector3 refPos)
        {
            // Clamps x and y independently into the rectangle and leaves z untouched; rect x
            // 0..100, y 0..200 with refPos (150, -20, 5) gives (100, 0, 5). A point already inside
            // comes back unchanged.
            UnityEngine.Vector3 pos = refPos;

            if (boundRect.yMin > refPos.y) { pos.y = boundRect.yMin; }
            else if (boundRect.yMax < refPos.y) { pos.y = boundRect.yMax; }
            if (boundRect.xMin > refPos.x) { pos.x = boundRect.xMin; }
            else if (boundRect.xMax < refPos.x) { pos.x = boundRect.xMax; }

            return pos;
        }

        /// <summary>
        /// 各ジョブの関数(AIがnullだったことの回避用)
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job000(AIJobData info, AICtrlAction action)
        {
            return false;
        }

        /// <summary>
        /// [001 */ 条件付きジャンプ*/] 【条件を満たしていれば指定したジョブへジャンプ】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job001(AIJobData info, AICtrlAction action)
        {
            if (m_AICtrl == null)
            {
                return false;
            }

            // jobParam1 selects the condition that AIControl checks, and jobParam2 is the jump
            // target handed to JobRun.
            if (m_AICtrl.CheckJudgeInfo(info.jobParam1))
            {
                m_AICtrl.JobRun(info.jobParam2, action);

                // ジョブ戻り処理
                if (info.jobParam4 == 1 && info.jobNext >= 0)
                {
                    // When jobParam4 is 1, the job following this one (jobNext) is registered as a
                    // return point at the action's current priority.
                    m_AICtrl.AddJobReturn(info.jobNext, action.priority);
                }

                // If action.jobIndex is still negative after JobRun, the jump counts as not taken
                // and false is returned.
                if (action.jobIndex < 0)
                {
                    return false;
                }

                return true;    // ジャンプが発生した場合は終了
            }

            return false;
        }

        /// <summary>
        /// [002 */ 変数へ代入*/] 【変数へ代入】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job002(AIJobData info, AICtrlAction action)
        {
            // Only an index below values.Length (32) is written; a larger jobParam1 is logged and
            // skipped, and the job still returns false.
            if (action.values.Length > info.jobParam1)
            {
                action.values[info.jobParam1] = info.jobParam2;
            }
            else
            {
                VelveRix.DWDebug.Log("指定された変数番号はありません。valueNo = " + info.jobParam1);
            }

            return false;
        }

        /// <summary>
        /// [003 */ 変数を足す*/] 【変数を足す】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job003(AIJobData info, AICtrlAction action)
        {
            if (action.values.Length > info.jobParam1)
            {
                // Plain int addition in the default unchecked context, so a sum past int.MaxValue
                // wraps around.
                action.values[info.jobParam1] += info.jobParam2;
            }
            else
            {
                VelveRix.DWDebug.Log("指定された変数番号はありません。valueNo = " + info.jobParam1);
            }

            return false;
        }

        /// <summary>
        /// [004 */ 変数をリセットする*/] 【変数をリセットします】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job004(AIJobData info, AICtrlAction action)
        {
            if (action.values.Length > info.jobParam1)
            {
                action.values[info.jobParam1] = 0;
            }
            else
            {
                VelveRix.DWDebug.Log("指定された変数番号はありません。valueNo = " + info.jobParam1);
            }

            return false;
        }

        /// <summary>
        /// [006 */ 待機(ミリ秒)*/] 【指定時間待機します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job006(AIJobData info, AICtrlAction action)
        {
            // The first call of a wait (waitType not eTime) records the duration and the start
            // time, and later calls reuse them. The duration is jobParam1 / 10000, so 25000 gives
            // 2.5 in battleTime units.
            if (action.waitType != EWaitType.eTime)
            {
                action.waitType = EWaitType.eTime;
                action.waitTime = (float)info.jobParam1 / 10000f;
                action.startTime = m_Battle.battleTime;
            }

            // A wait started at battleTime 10.0 with duration 2.5 returns true until battleTime
            // reaches 12.5. A duration of zero or less ends on the first call.
            if (m_Battle.battleTime < action.startTime + action.waitTime)
            {
                return true;
            }
            // Resetting on completion lets the same job start a fresh wait the next time it runs.
            action.ResetTimer();

            return false;
        }

        /// <summary>
        /// [007 */ アニメーション終了待ち*/] 【指定したアニメーションが再生終了するまで待ちます】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job007(AIJobData info, AICtrlAction action)
        {
            // A negative jobParam1 waits on any animation through isAnimation; otherwise jobParam1
            // is cast to EAnimType and only that animation is waited on. transCtrl must be set.
            if (info.jobParam1 < 0)
            {
                if (action.transCtrl.isAnimation)
                {
                    return true;
                }
            }
            else if (action.transCtrl.IsAnimation((TransformController.EAnimType)info.jobParam1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// [009 */ ジョブ切替え時の戻り先指定*/] 【ジョブ切替え時に指定のジョブに戻るように設定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job009(AIJobData info, AICtrlAction action)
        {
            if (m_AICtrl == null)
            {
                return false;
            }

            if (action.nextEnable)
            {
                // The saved return point is registered again only when nextEnable is set;
                // oldJobReturnData must then be non-null, because it is dereferenced.
                m_AICtrl.AddJobReturn(action.oldJobReturnData.jobIndex, action.oldJobReturnData.priority);
            }

            return false;
        }

        /// <summary>
        /// [011 */ 絶対位置を指定*/] 【絶対位置を指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job011(AIJobData info, AICtrlAction action)
        {
            // jobParam1 and jobParam2 become world x and y as given, with no scaling.
            action.transCtrl.SetWorldPosition(new UnityEngine.Vector2((float)info.jobParam1, (float)info.jobParam2));

            return false;
        }

        /// <summary>
        /// [012 */ 移動先の絶対位置を指定*/] 【移動先の絶対位置を指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job012(AIJobData info, AICtrlAction action)
        {
            // jobParam4 is cast to iTweenBattle.EaseType here, as in the other move and speed
            // jobs.
            action.transCtrl.SetWorldMove(new UnityEngine.Vector2((float)info.jobParam1, (float)info.jobParam2), (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        /// <summary>
        /// [013 */ 移動先の相対位置を指定*/] 【移動先の相対位置を指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job013(AIJobData info, AICtrlAction action)
        {
            action.transCtrl.SetLocalMove(new UnityEngine.Vector2((float)info.jobParam1, (float)info.jobParam2), (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        /// <summary>
        /// [014 */ 移動先の相対位置を回転で指定*/] 【移動先の相対位置を回転で指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job014(AIJobData info, AICtrlAction action)
        {
            // Only jobParam1 is divided by 10000 (15000 gives 1.5); jobParam2 is passed as it is.
            action.transCtrl.SetLocalMove_Rot((float)info.jobParam1 / 10000f, (float)info.jobParam2, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        /// <summary>
        /// [015 */ 移動先の作戦ユニットを指定*/] 【移動先の作戦ユニットを指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job015(AIJobData info, AICtrlAction action)
        {
            // jobParam1 picks the target through ETargetPosNo.
            UnityEngine.Vector3 pos = m_Battle.GetTargetPosition((BattleType.ETargetPosNo)info.jobParam1);

            // 作戦ユニット内位置にする
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                // The destination is clamped into enemy 0's bounding rectangle; with no enemy, the
                // raw target position is used.
                pos = CalcRectPos(enemy.m_BoundRect, pos);
            }

            action.transCtrl.SetWorldMove((UnityEngine.Vector2)pos, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        /// <summary>
        /// [017 */ 移動した先の位置を回転で指定*/] 【移動した先の位置を回転で指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job017(AIJobData info, AICtrlAction action)
        {
            // jobParam1/jobParam2 and jobParam3/jobParam4 form two unscaled 2D vectors, and
            // TransformController combines them.
            action.transCtrl.SetLocalMove_AddRot(new UnityEngine.Vector2((float)info.jobParam1, (float)info.jobParam2), new UnityEngine.Vector2((float)info.jobParam3, (float)info.jobParam4));

            return false;
        }

        /// <summary>
        /// [018 */ 現在位置に対して相対的な移動先の位置を回転で指定*/] 【現在位置に対して相対的な移動先の位置を回転で指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job018(AIJobData info, AICtrlAction action)
        {
            action.transCtrl.SetLocalMove_AddRot2(new UnityEngine.Vector2((float)info.jobParam1, (float)info.jobParam2), new UnityEngine.Vector2((float)info.jobParam3, (float)info.jobParam4));

            return false;
        }

        /// <summary>
        /// [019 */ 移動先の絶対位置を指定(valueへ移動) */] 【移動先の絶対位置を指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job019(AIJobData info, AICtrlAction action)
        {
            // 作戦ユニット内位置にする
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                // The clamped result is written back into valuePos, so any later job that reads
                // valuePos sees the clamped value.
                action.valuePos = CalcRectPos(enemy.m_BoundRect, action.valuePos);
            }

            action.transCtrl.SetWorldMove((UnityEngine.Vector2)action.valuePos, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        /// <summary>
        /// [020 */ 移動先の相対位置を指定(valueへ移動) */] 【移動先の相対位置を指定します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job020(AIJobData info, AICtrlAction action)
        {
            // Unlike Job019, the stored value is used as a relative offset and is not clamped.
            action.transCtrl.SetLocalMove((UnityEngine.Vector2)action.valuePos, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        /// <summary>
        /// [031 */ 正面を向く*/] 【正面を向く動きをセットします】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job031(AIJobData info, AICtrlAction action)
        {
            // jobParam1 equal to 0 fixes the rotation. Otherwise a nonzero jobParam2 uses look-at,
            // and the remaining case faces the current move destination. In the last two branches,
            // a nonzero jobParam3 passes true as the flag.
            if (info.jobParam1 == 0)
            {
                action.transCtrl.SetQuatFixed();
            }
            else if (info.jobParam2 != 0)
            {
                action.transCtrl.SetQuatLookAt(!(info.jobParam3 == 0));
            }
            else
            {
                UnityEngine.Vector3 fw;
                UnityEngine.Vector2 tp = action.transCtrl.GetToPosition();
                // The direction is the destination minus the current local position; a destination
                // of (300, 100) seen from (100, 100) gives (200, 0).
                fw = new UnityEngine.Vector3(
                    tp.x - action.transCtrl.transform.localPosition.x,
                    action.transCtrl.GetToPosition().y - action.transCtrl.transform.localPosition.y, 0f
                );

                action.transCtrl.SetQuatVec((UnityEngine.Vector2)fw, !(info.jobParam3 == 0));
            }

            return false;
        }

        /// <summary>
        /// [032 */ 回転複数にどこかを向く*/] 【回転複数にどこかを向く動きをセットします】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job032(AIJobData info, AICtrlAction action)
        {
            // The angle argument is jobParam1 / 10000, so 450000 passes 45.
            action.transCtrl.SetQuatRot((float)info.jobParam1 / 10000f, !(info.jobParam3 == 0));

            return false;
        }

        /// <summary>
        /// [033 */ 指定ベクトルに向く*/] 【指定ベクトルに向く動きをセットします】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job033(AIJobData info, AICtrlAction action)
        {
            action.transCtrl.SetQuatVec(new UnityEngine.Vector2((float)info.jobParam1, (float)info.jobParam2), !(info.jobParam3 == 0));

            return false;
        }

        /// <summary>
        /// [034 */ 指定した作戦ユニットに向く*/] 【指定した作戦ユニットに向く動きをセットします】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job034(AIJobData info, AICtrlAction action)
        {
            if (info.jobParam2 != 0)
            {
                // With jobParam2 nonzero, GetTargetPosition is passed as a delegate instead of a
                // single position; otherwise the position is read once below.
                action.transCtrl.SetQuatLookAtTarget((BattleType.ETargetPosNo)info.jobParam1, !(info.jobParam3 == 0), m_Battle.GetTargetPosition);
            }
            else
            {
                UnityEngine.Vector3 fw = m_Battle.GetTargetPosition((BattleType.ETargetPosNo)info.jobParam1);
                // The target's position itself, not an offset from this actor, is passed as the
                // direction vector.
                action.transCtrl.SetQuatVec((UnityEngine.Vector2)fw, !(info.jobParam3 == 0));
            }

            return false;
        }

        /// <summary>
        /// [051 */ ランダムで円形内位置を求め、valueへ格納*/] 【ランダムで円形内位置を求め、valueへ格納します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job051(AIJobData info, AICtrlAction action)
        {
            // The distance comes from BattleRange(0, jobParam3) and the angle in degrees from
            // BattleRange(0, 360).
            float dist = BattleRandom.BattleRange(0, info.jobParam3);
            float rad = BattleRandom.BattleRange(0, 360);

            // Sine drives x and cosine drives y, so angle 0 points along +y. Center (100, 200)
            // with distance 50 and angle 90 gives (150, 200, 0).
            action.valuePos = new UnityEngine.Vector3(
                info.jobParam1 + UnityEngine.Mathf.Sin(UnityEngine.Mathf.PI * (rad / 180f)) * dist,
                info.jobParam2 + UnityEngine.Mathf.Cos(UnityEngine.Mathf.PI * (rad / 180f)) * dist,
                0f);

            return false;
        }

        /// <summary>
        /// [052 */ ランダムで矩形内位置を求め、valueへ格納*/] 【ランダムで矩形内位置を求め、valueへ格納します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job052(AIJobData info, AICtrlAction action)
        {
            float rectW = BattleRandom.BattleRange(0, info.jobParam3);
            float rectH = BattleRandom.BattleRange(0, info.jobParam4);

            // (jobParam1, jobParam2) is the rectangle's corner, not its center: the random width
            // and height are only added, so results lie toward +x and +y from that corner.
            action.valuePos = new UnityEngine.Vector3(
                info.jobParam1 + rectW,
                info.jobParam2 + rectH,
                0f);

            return false;
        }

        /// <summary>
        /// [053 */ 主人公周辺ランダム位置を求め、valueへ格納*/] 【主人公周辺ランダム位置を求め、valueへ格納します】
        /// </summary>
        /// <param name="info">AI情報データ</param>
        /// <returns></returns>
        protected bool Job053(AIJobData info, AICtrlAction action)
        {
            float dist = BattleRandom.BattleRange(0, info.jobParam3);
            float rad = BattleRandom.BattleRange(0, 360);

            UnityEngine.Transform t = m_Battle.m_PlayerManager.GetSDPlayerTransform();
            // The player's local position goes through GetGridPosToScreen before the random offset
            // is added, so the result is in the space that function returns.
            action.valuePos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen((UnityEngine.Vector2)t.localPosition);
            action.valuePos += new UnityEngine.Vector3(
                UnityEngine.Mathf.Sin(UnityEngine.Mathf.PI * (rad / 180f)) * dist,
                UnityEngine.Mathf.Cos(UnityEngine.Mathf.PI * (rad / 180f)) * dist,
                0f);

            return false;
        }

        protected bool Job054(AIJobData info, AICtrlAction action)
        {
            // Both random values are drawn before the null check below, so they are used up even
            // when enemy 0 has no transform; in that case valuePos keeps its previous value.
            float dist = BattleRandom.BattleRange(0, info.jobParam3);
            float rad = BattleRandom.BattleRange(0, 360);

            UnityEngine.Transform t = m_Battle.m_EnemyManager.GetEnemyTransform(0);
            if (t != null)
            {
                action.valuePos = t.localPosition;
                action.valuePos += new UnityEngine.Vector3(
                    UnityEngine.Mathf.Sin(UnityEngine.Mathf.PI * (rad / 180f)) * dist,
                    UnityEngine.Mathf.Cos(UnityEngine.Mathf.PI * (rad / 180f)) * dist,
                    0f);
            }

            return false;
        }

        protected bool Job061(AIJobData info, AICtrlAction action)
        {
            // jobParam1 is passed unscaled, while jobParam2 is divided by 10000.
            action.transCtrl.SetSpeed(info.jobParam1, (float)info.jobParam2 / 10000f, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        protected bool Job062(AIJobData info, AICtrlAction action)
        {
            // Both rate arguments are divided by 10000, so 10000 passes 1.0.
            action.transCtrl.SetSpeedRate((float)info.jobParam1 / 10000f, (float)info.jobParam2 / 10000f, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        protected bool Job063(AIJobData info, AICtrlAction action)
        {
            action.transCtrl.SetRotSpeed((float)info.jobParam1 / 10000f, (float)info.jobParam2 / 10000f, (iTweenBattle.EaseType)info.jobParam4);

            return false;
        }

        protected bool Job071(AIJobData info, AICtrlAction action)
        {
            // Jobs 071 to 078 act on enemy 0 only and do nothing when it does not exist.
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                enemy.SetAttack(info.jobParam1, false);
            }

            return false;
        }

        protected bool Job072(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                // The float argument is jobParam2 / 10000; jobParam1 and jobParam3 are passed
                // unscaled.
                enemy.SetAttackInterval(info.jobParam1, (float)info.jobParam2 / 10000f, info.jobParam3);
            }

            return false;
        }

        protected bool Job073(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                enemy.ClearAttackInterval(info.jobParam1);
            }

            return false;
        }

        protected bool Job074(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                enemy.SetAttackSpecialInterval((float)info.jobParam2 / 10000f, info.jobParam3);
            }

            return false;
        }

        protected bool Job075(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                enemy.ClearAttackSpecialInterval();
            }

            return false;
        }

        protected bool Job076(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                // The angle is jobParam2 / 10000 degrees about the z axis.
                UnityEngine.Quaternion q = UnityEngine.Quaternion.Euler(0f, 0f, (float)info.jobParam2 / 10000f);

                // A point 1000 units below the bullet origin is rotated by that angle. An angle of
                // 0 keeps it below; 900000 (90 degrees) turns (0, -1000) into (1000, 0), to the
                // right.
                UnityEngine.Vector3 pos = enemy.GetBulletLocalPosition(info.jobParam1) + q * new UnityEngine.Vector3(0f, -1000f, 0f);
                enemy.SetAttackPos(info.jobParam1, pos, false);
            }

            return false;
        }

        protected bool Job077(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                enemy.SetAttackPos(info.jobParam1, new UnityEngine.Vector3((float)info.jobParam2, (float)info.jobParam3, 0f), false);
            }

            return false;
        }

        protected bool Job078(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                // jobParam2 and jobParam4 are divided by 10000; jobParam1 and jobParam3 are not.
                enemy.SetAttackPosInterval(info.jobParam1, (float)info.jobParam2 / 10000f, info.jobParam3, (float)info.jobParam4 / 10000f);
            }

            return false;
        }

        protected bool Job091(AIJobData info, AICtrlAction action)
        {
            BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
            if (enemy != null)
            {
                // The effect is parented to the effect manager's UI parent and placed at the enemy
                // collider's local position, with no callback passed.
                m_Battle.m_EffectManager.CreateEffect(BattleType.EffectName.ENEMY_CHANGE_AI, m_Battle.m_EffectManager.uiParent.transform, enemy.m_EnemyCollider.transform.localPosition, UnityEngine.Quaternion.identity, (System.Action<VelveRix.ParticleEffectManager.EffectData>)null, 0, -1);
            }

            return false;
        }
    }
}
