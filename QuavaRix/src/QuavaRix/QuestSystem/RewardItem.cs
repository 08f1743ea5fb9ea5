/*
 * Pairs a prize kind string, which the quest-complete handler switches on, with an integer reward
 * amount.
 */
namespace QuavaRix.QuestSystem
{
    public class RewardItem
    {

        public RewardItem(){}

        public RewardItem(string statisticString, int rewardInt)
        {
            
            prize = statisticString;
            rewardValue = rewardInt;
        }

        public string prize
        {
            get;
            set;
        }
        public int rewardValue
        {
            get;
            set;
        }
    }
}
