/*
 * Drives the quests panel. It shows the open quest's challenges with their progress, the skip
 * price and the reward, lets the player buy a skip for one challenge, and moves to the next quest
 * once the open one is complete. Quest data comes from QuestManager.quests indexed by
 * OpenQuest.questID. Completion flags and opening values come from OpenQuest._challenges at the
 * same positions. updateQuestInfo must run again after any change to OpenQuest, and
 * openQuestsPanel and openNextQuest both call it.
 */
using System.Collections;
using QuavaRix.QuestSystem;
using QuavaRix.StatsSystem;
using UnityEngine;
using System.Collections.Generic;

public class QuestsGuiSystem : MonoBehaviour {
	
	public UILabel questID; 		// ID
	public UISprite reward_icon;	// Prize's icon
    public UILabel reward_text;		// Prize's amount
    public UIGrid challengesGrid;	// Challenges Grid

    public GameObject[] challengeboxes;		// Challenges holder
    public GameObject[] hiders;				// Hider boxes

    public UILabel[] costs;					// Skip challenge
    public UISprite[] questIcons;			// Icons

    public bool[] questAwardPlayed;

    static Dictionary <string, int> iconByName;

	// Use this for initialization
	void Start () {

	}

    public void openQuestsPanel()
    {
        NGUITools.SetActive(gameObject, true);
        updateQuestInfo();
        // A quest completed by skips whose panel was closed before the wait ended goes on now.
        if (OpenQuest.isCompleted) StartCoroutine(openNextQuest());
    }

    public void closeQuestsPanel()
    {
        NGUITools.SetActive(gameObject, false);
    }

    void resetAwardBools ()
    {
        if(questAwardPlayed.Length > 0)
        {
            questAwardPlayed[0] = false;
            questAwardPlayed[1] = false;
            questAwardPlayed[2] = false;
        }

    }
	
    public void updateQuestInfo()
    {
    	// Update quest id
        questID.text = Localization.Get("quest") + " " + (OpenQuest.questID + 1);

        // This position ties each challenge to its box, hider, icon and OpenQuest entry, so every
        // one of those arrays needs at least as many slots as the quest has challenges.
        int i = 0;

        // disable Challenges
        challengeboxes[0].SetActive(false);
    	challengeboxes[1].SetActive(false);
        challengeboxes[2].SetActive(false);

        // disable done text
        foreach(GameObject hider in hiders)
        {
            NGUITools.SetActive(hider, false);
        }

        // Update Challenges

        foreach(var challenge in QuestManager.quests[OpenQuest.questID].challenges)
		{
		    if (OpenQuest._challenges[i].completed)
		       NGUITools.SetActive(hiders[i], true);
			
			//challenge progress
            var progressLabel = challengeboxes[i].transform.FindChild("Progress").GetComponent<UILabel>();
            // Progress is the gain since the quest opened, capped at the target. With the
            // statistic at 1250, 500 recorded at opening and target 1000, the label reads
            // 750/1000; at 1700 the gain of 1200 shows as 1000/1000.
            if (PlayerStatistics.getValue(challenge.statistic) - OpenQuest._challenges[i].valueOnQuestOpen <= challenge.target)
            {
                float challengeProgress = (float)(PlayerStatistics.getValue(challenge.statistic) - OpenQuest._challenges[i].valueOnQuestOpen);
                // Rounds to two decimals, so a gain of 7.456 shows as 7.46.
                progressLabel.text = (Mathf.Round(challengeProgress * 100f) / 100f) + "/" + challenge.target;
            }
            else
            {
                progressLabel.text = challenge.target + "/" + challenge.target;
            }
		    

            //challenge name
		    var titleLabel = challengeboxes[i].transform.FindChild("Title").GetComponent<UILabel>();
		    titleLabel.text = Localization.Get(challenge.type);

		    //challenge icon
		    questIcons[i].spriteName = challenge.type;

            //challenge target info
            var infoLabel = challengeboxes[i].transform.FindChild("Info").GetComponent<UILabel>();
            // The localized info text receives the target as its {0} argument.
            infoLabel.text = string.Format(Localization.Get(challenge.info), challenge.target);
		    challengeboxes[i].SetActive(true);
		    i++;
        }

        // Each skip raises the price by 1000. With 2 challenges skipped so far, a skip costs (2 +
        // 1) * 1000 = 3000, shown as 3,000 on every cost label.
        float skipCost = (PlayerStatistics.getValue("Skipped_Challenges") + 1) * 1000;
        for (int j = 0; j < costs.Length; j++)
        {           
            costs[j].text = skipCost.ToString("#,##0");
        }
        
        int reward = QuestManager.quests[OpenQuest.questID].reward.rewardValue;
        string sprite = QuestManager.quests[OpenQuest.questID].reward.prize;
        setReward(reward, sprite);
    }

    /// <summary>
    /// The price is checked and charged before anything changes. The clicked button's name must
    /// parse as the challenge position.
    /// </summary>
    public void skipChallenge()
    {
        float skipCost = (PlayerStatistics.getValue("Skipped_Challenges") + 1) * 1000;
        
        // A failed purchase leaves the challenge, the counter and the labels untouched.
        if (!Transactions.VirtualPurchase(skipCost))return;

        int challengeIndex = int.Parse(UIButton.current.name);

        // The labels are then repriced from the counter value after this skip, so the next skip
        // costs 1000 more.
        NGUITools.SetActive(hiders[challengeIndex], true);

        // challenge "skipped_challenges"
        float currentSkipCost = (PlayerStatistics.updateValue("Skipped_Challenges", true) + 1) * 1000;
        
        for (int j = 0; j < costs.Length; j++)
        {
            costs[j].text = currentSkipCost.ToString("#,##0");
        }
        
        OpenQuest.forceCompleteChallenge(challengeIndex);

        StartCoroutine(openNextQuest());
    }



    
    /// <summary>
    /// Waits two seconds before acting. A quest that is still incomplete leaves everything as it
    /// was.
    /// </summary>
    IEnumerator openNextQuest()
    {

        yield return new WaitForSeconds(2);
        if (OpenQuest.isCompleted)
        {
            // The reward is handled before OpenQuest advances, because it reads the reward of the
            // quest still at OpenQuest.questID.
            HandleOpenQuestOnQuestComplete(OpenQuest.questID);
            OpenQuest.openNextQuest();

            // reset bools controling the award texts
            resetAwardBools();

            updateQuestInfo();
        }



    }




    #region widget provider methods


    private void setReward(int reward, string sprite = "")
    {
    	setReward(reward.ToString("#,##0"), sprite);
    }

    /// <summary>
    /// Shows the level after the current User_Level, so User_Level 4 gives "Level 5". The reward
    /// and sprite arguments are not displayed, and nothing is written while the label's object is
    /// inactive.
    /// </summary>
    private void setReward(string reward, string sprite = "")        
    {
    	if(!reward_text.gameObject.activeSelf) return;
    	reward_text.text = "Level " + (PlayerStatistics.getValue("User_Level") + 1);
    }

    #endregion

	#region QuestsCompleteMethods

	/// <summary>
	/// Pays out by prize kind, matched exactly and case-sensitively. coin adds the amount to both
	/// User_Coins and Total_Run_Coins, Heart adds hearts and shows a splash, and level reports
	/// User_Level progress and shows a splash. Any other prize pays nothing. questIndex is used
	/// only for the splash text, as questIndex + 1.
	/// </summary>
	private void HandleOpenQuestOnQuestComplete (int questIndex)
	{
		int reward = QuestManager.quests[OpenQuest.questID].reward.rewardValue;
		string prize = QuestManager.quests[OpenQuest.questID].reward.prize;
	    switch (prize)
	    {
	        case "coin":
	            PlayerStatistics.updateValue("User_Coins", false, reward);
                PlayerStatistics.updateValue("Total_Run_Coins", false, reward);
	            break;
                case "Heart":
                    PlayerStatistics.updateValue("User_Hearts", false, reward);
                    NotificationSystem.addSplash(string.Format (Localization.Get("questcomplete"), questIndex + 1), reward, "hearts");
                    break;
	        case "level":
                    BedbugAchievements.reportProgressOn("User_Level", reward);
	            NotificationSystem.addSplash(string.Format(Localization.Get("questcomplete"), questIndex + 1), reward, "level");
                break;

	    }
    }

	#endregion
}
