/*
 * Holds the integers condIndex and condNum, both zero by default.
 */
namespace AI
{
    public class AIJudgeInfo
    {
        public int condIndex = 0;
        public int condNum = 0;
    }
}
