/*
 * Defines one quest: a reward plus an ordered list of challenges. OpenQuest and the panels walk
 * this list by position and look up single challenges by id through getChallenge.
 */
using System.Collections.Generic;
using LitJson;


namespace QuavaRix.QuestSystem
{
    public class QuestItem
    {
        private RewardItem _reward;
        public RewardItem reward
        {
            get
            {
                return _reward;
            }
            set
            {
                _reward = value;
            }
        }
        /// <summary>
        /// The list starts empty, so the parameterless and reward-only constructors give a quest
        /// with no challenges. The two-argument constructor and the setter store the caller's list
        /// reference itself.
        /// </summary>
        private List<ChallengeItem> _challenges = new List<ChallengeItem>();
        public List<ChallengeItem> challenges
        {
            get
            {
                return _challenges;
            }
            set
            {
                _challenges = value;
            }
        }

        public QuestItem()
        {
        }

        public QuestItem(RewardItem questReward)
        {
            reward = questReward;
        }

        public QuestItem(List<ChallengeItem> questChallenges, RewardItem questReward)
        {
            challenges = questChallenges;
            reward = questReward;
        }


        public void AddChallenge(ChallengeItem challenge)
        {
            challenges.Add(challenge);
        }

        /// <summary>
        /// This is a linear search that returns the first challenge with a matching id, or null
        /// when none matches.
        /// </summary>
        public ChallengeItem getChallenge(int challengeId)
        {
            foreach(ChallengeItem challenge in challenges){
                if (challenge.id == challengeId)
                    return challenge;
            }
            return null;
        }
    }

}
