/// <summary>
/// 条件
/// </summary>
namespace AI
{
    /// <summary>
    /// Plain integer record of a condition number, four parameters and condAndOr, all zero until
    /// filled.
    /// </summary>
    public class AIConditionData
    {
        public int condNo = 0;
        public int condParam1 = 0;
        public int condParam2 = 0;
        public int condParam3 = 0;
        public int condParam4 = 0;
        public int condAndOr = 0;
    }
}
