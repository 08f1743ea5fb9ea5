/*
 * Fills a quest summary each time it is enabled: a one-based quest title, a check for each
 * finished challenge, and each challenge's text with the raw progress gained since the quest
 * opened.
 */
using UnityEngine;

/// <summary>
/// Quest summary that marks finished challenges with a check and shows raw progress for each one.
/// </summary>
public class ChallengesGuiTruck : MonoBehaviour
{

    public UnityEngine.GameObject[] checks;

    public UILabel title;
    public UILabel[] fullInfos;
    void OnEnable()
    {
        updateQuestInfo();
    }

    void OnStartGame()
    {
        updateQuestInfo();
    }

    public void updateQuestInfo()
    {
        int count = 0;
        // Shows a one-based number, so questID 0 reads "Quest 1".
        title.text = "Quest " + (QuavaRix.QuestSystem.OpenQuest.questID + 1);
        // Walks the quest's challenges in step with OpenQuest._challenges by position, so checks
        // and fullInfos need an entry for each challenge.
        foreach (QuavaRix.QuestSystem.ChallengeItem chItem in QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].challenges)
        {
            //Progress
            if (QuavaRix.QuestSystem.OpenQuest._challenges[count].completed)
            {
                NGUITools.SetActive(checks[count], true);
            }
            else
            {
                NGUITools.SetActive(checks[count], false);
            }

            //Fields
            double statistic = QuavaRix.StatsSystem.PlayerStatistics.getValue(chItem.statistic) -
                QuavaRix.QuestSystem.OpenQuest._challenges[count].valueOnQuestOpen;
            // Progress is neither rounded nor clamped, so a stat below its baseline shows a
            // negative value.
            string progress = statistic + "/" + chItem.target;

            fullInfos[count].text = string.Format(Localization.Get(chItem.info), chItem.target) + "(" + progress + ")";

            count++;
        }
    }
}
