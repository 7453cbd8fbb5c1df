/// <summary>
/// 条件コマンド
/// </summary>
namespace AI
{
    /// <summary>
    /// One flag for each of parameter positions 1 to 4, all false unless set.
    /// </summary>
    public class AIConditionCommandData
    {
        public bool condParam1Type = false;
        public bool condParam2Type = false;
        public bool condParam3Type = false;
        public bool condParam4Type = false;
    }
}
