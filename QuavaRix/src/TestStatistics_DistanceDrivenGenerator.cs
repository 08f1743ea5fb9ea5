/*
 * Mouse-driven test harness for the stats and quest systems. Start loads both saves and logs the
 * open quest's goals. The middle button starts and ends runs, and during a run the left button
 * adds score and the right button adds coins. Ending a run updates the best score, clears run
 * stats and checks the quest, and both systems are saved when the object is destroyed.
 */
using UnityEngine;
using QuavaRix.StatsSystem;
using QuavaRix.QuestSystem;

public class TestStatistics_DistanceDrivenGenerator : MonoBehaviour
{
    public bool RunInProgress;

    void Start()
    {
		
        // Loading stats also zeroes every "Run_" key, so a run always starts from zero.
        PlayerStatistics.DeserializeStatistics();
        OpenQuest.DeserializeOpenQuest();

        // questID is shown plus one, so the first quest appears as Quest 1.
        Debug.Log("Your open Quest " + (OpenQuest.questID + 1) + "'s goal is: ");
        foreach (ChallengeItem c in QuestManager.quests[OpenQuest.questID].challenges)
        {
            Debug.Log(" > " + c.info);
        }

        Debug.Log("Start playing by pressing the middle mouse button.");
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (RunInProgress)
            {
								
                // updateTotals is set, but with no "Total_Run_Score" key only Run_Score itself
                // grows.
                PlayerStatistics.updateValue("Run_Score", true, 1, true);
                Debug.Log("Points scored in this run: " + PlayerStatistics.getValue("Run_Score").ToString());
            }

        }

        if (Input.GetMouseButtonDown(2))
        {
            RunInProgress = !RunInProgress;
            if (RunInProgress)
            {
                Debug.Log("New Run!");
            }
            else
            {
                Debug.Log("Your run is finished! Running statistics... Evaluating quests...");

                // Both reads fall back to -1 on a missing key, with a warning logged.
                if (PlayerStatistics.getValue("Best_Score") < PlayerStatistics.getValue("Run_Score"))
                {
                    Debug.Log("Congrats! New high score in a run: " + PlayerStatistics.getValue("Run_Score").ToString());

					// addToExisting is false, so Best_Score is replaced by this run's score rather
					// than increased.
					PlayerStatistics.updateValue("Best_Score", false, PlayerStatistics.getValue("Run_Score"), false);

                }

                // Must come after the best-score copy, because it zeroes Run_Score.
                PlayerStatistics.resetRunStatistics();

                if (OpenQuest.isCompleted)
                {
                    Debug.Log("Congrats, you have successfully completed Quest " + (OpenQuest.questID + 1) + " and all its goals: ");
                    foreach (ChallengeItem c in QuestManager.quests[OpenQuest.questID].challenges)
                    {
                        Debug.Log("   " + c.info);
                    }

                    // A false result means there is no further quest to open.
                    if (!OpenQuest.openNextQuest())
                    {
                        Debug.Log("Congrats, you have completed all Quests!");
                    }
                    else
                    {
                        Debug.Log("Your open Quest " + (OpenQuest.questID + 1) + "'s goal is: ");
                        foreach (ChallengeItem c in QuestManager.quests[OpenQuest.questID].challenges)
                        {
                            Debug.Log("   " + c.info);
                        }
                    }
                }
                else
                {
                    Debug.Log("Quest " + (OpenQuest.questID + 1) + " has not completed yet. Try harder on the next run.");
                }
            }
           
        }

        if (Input.GetMouseButtonDown(1))
        {
            if (RunInProgress)
            {
                // Here the total exists, so Total_Run_Coins grows too: for example 10 becomes 11
                // while Run_Coins goes from 0 to 1.
                PlayerStatistics.updateValue("Run_Coins", true, 1, true);
                Debug.Log("Coins gathered in this run: " + PlayerStatistics.getValue("Run_Coins").ToString());
            }
             

        }
    }

    void OnDestroy()
    {
        // Saving happens only when the object is destroyed, so progress from a session that never
        // reaches this point is not written.
        PlayerStatistics.SerializeStatistics();
        OpenQuest.SerializeOpenQuest();
    }
}
