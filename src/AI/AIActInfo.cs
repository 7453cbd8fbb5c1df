/*
 * Holds judgeIndex, jobIndex and priority as integers, each zero by default.
 */
namespace AI
{
    public class AIActInfo
    {
        public int judgeIndex = 0;
        public int jobIndex = 0;
        public int priority = 0;
    }
}
