/// <summary>
/// ジョブ
/// </summary>
namespace AI
{
    public class AIJobData
    {
        public int jobNo = 0;
        public int jobParam1 = 0;
        public int jobParam2 = 0;
        public int jobParam3 = 0;
        public int jobParam4 = 0;
        public int jobNext = 0;	// ジョブの継続先インデックス
        
        /// <summary>
        /// Overwrites all six fields with those of job, so this instance keeps its identity; a null
        /// job throws NullReferenceException on the first read.
        /// </summary>
        public void Copy (AIJobData job)
        {
            this.jobNo = job.jobNo;
            this.jobParam1 = job.jobParam1;
            this.jobParam2 = job.jobParam2;
            this.jobParam3 = job.jobParam3;
            this.jobParam4 = job.jobParam4;
            this.jobNext = job.jobNext;
        }
    }
}
