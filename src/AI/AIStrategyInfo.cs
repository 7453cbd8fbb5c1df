/*
 * Holds ID, actIndex and actNum as integers, each zero by default.
 */
namespace AI
{
    public class AIStrategyInfo
    {
        public int ID = 0;
        public int actIndex = 0;
        public int actNum = 0;
    }
}
