/*
 * Holds the running state of one AI action for the job handlers in AIJobFunc. It tracks the
 * current job position and priority, a wait timer read against battle time, 32 integer variables
 * and a position register that jobs fill and then read. Return points live in jobReturnList, each
 * with a job index and priority; the TransformController is what the move and turn jobs drive.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI
{
    public class AICtrlAction
    {
        // 定義
        private const int MAX_VALUE = 32; // 数値保持数
        public int id;

        // 実行関連
        public int jobNo;
        public int priority;
        public bool nextEnable;
        public EMode mode;
        public JobReturnData oldJobReturnData;

        // 検知関連
        public EScopeType scopeType;
        public float scopeDist;

        // 直前保持関連
        public bool sameCommand;

        // 待機関連
        public EWaitType waitType;
        public float waitTime;
        public float startTime;

        // 変化関連
        public int jobIndex = -1;
        public int[] values = new int[MAX_VALUE];
        public Vector3 valuePos = Vector3.zero;

        // ジョブ戻り関連
        public List<JobReturnData> jobReturnList = new List<JobReturnData>();

        // Tran関連
        public TransformController transCtrl;

        public Vector3 scopePos = Vector3.zero;
        public Vector3 scopeRect = Vector3.zero;

        public AICtrlAction(int _id)
        {
            id = _id;
            jobIndex = -1;
            jobNo = 0;
            priority = 0;
            nextEnable = false;
        }

        // クリア
        public void Clear()
        {
            // クリア
            sameCommand = false;

            ResetTimer();
        }

        /// <summary>
        /// Setting waitType back to eNon makes the next Job006 call start a new wait from the
        /// current battleTime.
        /// </summary>
        public void ResetTimer()
        {
            waitType = EWaitType.eNon;
            waitTime = 0f;
            startTime = 0f;
        }
    }

    /// <summary>
    /// ジョブ戻り情報
    /// </summary>
    public class JobReturnData
    {
        public int jobIndex;   // 基準ジャンプのジョブ
        public int priority;

        public JobReturnData(int ji, int prio)
        {
            jobIndex = ji;
            priority = prio;
        }
    }
}
