/// <summary>
/// ジョブコマンド
/// </summary>
namespace AI
{
    /// <summary>
    /// One flag for each job parameter position 1 to 4, all false unless set.
    /// </summary>
    public class AIJobCommandData
    {
        public bool jobParam1Type = false;
        public bool jobParam2Type = false;
        public bool jobParam3Type = false;
        public bool jobParam4Type = false;
    }
}
