/*
 * Keeps the in-game challenge boxes in step with the open quest. On enable it subscribes to the
 * start-game events and to OpenQuest's challenge events, and on disable it unsubscribes. At game
 * start, updateQuestInfo rebuilds every box from the quest definition and the saved baselines.
 * During play, the update handler rewrites a box's labels and the complete handler hides its box.
 */
using UnityEngine;

public class ChallengesGuiSystem : MonoBehaviour {

    public UIGrid challengesGrid;
    public UILabel[] fullInfos;
    public UILabel[] infos;
    public UnityEngine.GameObject[] challengeboxes;
    public UISprite[] questIcons;

    void OnEnable()
    {
        startGameScript.OnStartGame += OnStartGame;
        startGameScript.OnFastStartGame += OnStartGame;
        QuavaRix.QuestSystem.OpenQuest.OnChallengeUpdated += HandleOnChallengeUpdated;
        QuavaRix.QuestSystem.OpenQuest.OnChallengeComplete += HandleOnChallengeComplete;
    }

    void OnDisable()
    {
        startGameScript.OnFastStartGame -= OnStartGame;
        startGameScript.OnStartGame -= OnStartGame;
        QuavaRix.QuestSystem.OpenQuest.OnChallengeUpdated -= HandleOnChallengeUpdated;
        QuavaRix.QuestSystem.OpenQuest.OnChallengeComplete -= HandleOnChallengeComplete;
    }

    void HandleOnChallengeComplete(QuavaRix.QuestSystem.ChallengeItem challenge)
    {
        // challenge.id is used as an index into the box array, so challenge ids must match their
        // position in the quest's challenge list.
        NGUITools.SetActive(challengeboxes[challenge.id], false);
        challengesGrid.Reposition();
    }

    void HandleOnChallengeUpdated(QuavaRix.QuestSystem.ChallengeItem challenge, double newStat, double toWin)
    {
        // OpenQuest raises this event with newStat already reduced by the challenge's baseline.
        // Unlike updateQuestInfo, the value is not rounded here.
        infos[challenge.id].text = newStat + "/ " + toWin;
        string progress = newStat + "/" + toWin;
        fullInfos[challenge.id].text = string.Format(Localization.Get(challenge.info), challenge.target) + "(" + progress + ")";
    }

    void OnStartGame()
    {
        updateQuestInfo();
    }

    public void updateQuestInfo()
    {
        int count = 0;
        // count indexes the definition list, OpenQuest._challenges and every UI array in parallel.
        // OpenQuest builds _challenges in the same order as the definition list, and each UI array
        // must be at least as long.
        foreach (QuavaRix.QuestSystem.ChallengeItem chItem in QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].challenges)
        {
            if (QuavaRix.QuestSystem.OpenQuest._challenges[count].completed)
            {
                NGUITools.SetActive(challengeboxes[count], false);
            }
            else
            {
                NGUITools.SetActive(challengeboxes[count], true);
                // Progress is counted from the baseline taken when the quest opened. For example,
                // a stat of 22 with a baseline of 19 shows 3. Stats named with the Run_ prefix
                // have a baseline of 0.
                float statistic = (float)(QuavaRix.StatsSystem.PlayerStatistics.getValue(chItem.statistic) -
                    QuavaRix.QuestSystem.OpenQuest._challenges[count].valueOnQuestOpen);

                string progress = string.Empty;
                //fill progress
                if (statistic > 0.0f)
                {
                    // This rounds to two decimals: 3.14159 becomes 314.159, rounds to 314, and
                    // shows as 3.14. A zero or negative difference falls to the "0/ target"
                    // branch.
                    progress = (Mathf.Round(statistic * 100) / 100 + "/ " + chItem.target);
                }
                else
                {
                    progress = "0/ " + chItem.target;
                }
                infos[count].text = progress;
                questIcons[count].spriteName = chItem.type;

                fullInfos[count].text = string.Format(Localization.Get(chItem.info), chItem.target) + "(" + progress + ")";
            }
            count++;
        }
        // Repositioning after the boxes are switched on or off lets the grid close the gaps left
        // by hidden boxes.
        challengesGrid.Reposition();
    }
}
