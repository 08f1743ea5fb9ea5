/*
 * Shows the end-of-run quest panel. On enable it folds run stats into totals, reports achievement
 * progress and checks unlockables, then animates each challenge bar from its previous fill to its
 * new one. The calls run in a fixed chain: startUpdate, updateQuestInfo, the updateChallenges
 * coroutine, FillBars for bars 0, 1 and 2 in turn, then openNextQuest. If the open quest is
 * completed, resetAndUpdate drains the bars, grants the reward, advances OpenQuest and shows the
 * next quest. lastFills lives on the instance, so it carries each bar's fill from one showing to
 * the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndPanelQuestSystem : MonoBehaviour
{
    public UILabel questID;
    public UILabel questIDBevel;
    public UILabel[] fullInfos;
    public UILabel[] progress;
    public UILabel rewardLabel;
    public UISprite[] FillBarBefore;
    public UISprite[] FillBarAfter;
    public UnityEngine.GameObject[] PunchIcons;
    public HUDControl HudControl;
    public UnityEngine.Animation Animations;
    public GameObject NextBtn;
    /// <summary>
    /// Both fill arrays hold three entries, and FillBars and resetAndUpdate address exactly three
    /// bars, so the panel is built for three challenges.
    /// </summary>
    float[] lastFills = new float[3];
    float[] currentFills = new float[3];

    void OnEnable()
    {
        startUpdate();
    }

    void OnDisable()
    {
    }


    void HandleOnChallengeComplete(QuavaRix.QuestSystem.ChallengeItem challenge)
    {
    }

    void HandleOnChallengeUpdated(QuavaRix.QuestSystem.ChallengeItem challenge, double newStat, double toWin)
    {
        string progress = newStat + "/" + toWin;

        this.progress[challenge.id].text = progress;
        fullInfos[challenge.id].text = string.Format(Localization.Get(challenge.info), challenge.target);
    }
    void Start()
    {
        NGUITools.SetActive(NextBtn, false);
    }

    public void startUpdate()
    {
        //A)Update PlayerStatistics
        QuavaRix.StatsSystem.PlayerStatistics.updateValue("Total_Score", (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_Score"), true);

        //Do not use cumulative "Run_" triggers; use the existing "Total_" triggers instead               
        BedbugAchievements.reportProgressOn("Total_Bump", QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_Bump"), true);
        BedbugAchievements.reportProgressOn("Total_CarClimbs", QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_CarClimbs"), true);
        BedbugAchievements.reportProgressOn("Total_AirClimbs", QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_AirClimbs"), true);
       

        //B) Check the unlockables
        UnlockablesSystem.checkCompletness();

        //C) Show the challenges
        updateQuestInfo();

    }

    void updateQuestInfo()
    {
        // The quest number is shown 1-based: questID 0 appears as the localized "quest" text
        // followed by 1.
        questID.text = Localization.Get("quest") + " " + (QuavaRix.QuestSystem.OpenQuest.questID + 1);
        questIDBevel.text = Localization.Get("quest") + " " + (QuavaRix.QuestSystem.OpenQuest.questID + 1);
        // The multiplier adds the player's User_Level stat to the quest's reward value. For
        // example, a reward value of 2 at level 3 shows "x5".
        rewardLabel.text = "x" + (QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].reward.rewardValue + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level"));

        // The Before bars start from the fills stored at the last showing, so the animation begins
        // where the player left off.
        FillBarBefore[0].fillAmount = lastFills[0];
        FillBarBefore[1].fillAmount = lastFills[1];
        FillBarBefore[2].fillAmount = lastFills[2];
        StartCoroutine(updateChallenges());
    }

    IEnumerator updateChallenges()
    {
        int count = 0;
        foreach (QuavaRix.QuestSystem.ChallengeItem chItem in QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].challenges)
        {
            FillBarBefore[count].fillAmount = lastFills[count];

            float statDif = (float)(QuavaRix.StatsSystem.PlayerStatistics.getValue(chItem.statistic) -
                        QuavaRix.QuestSystem.OpenQuest._challenges[count].valueOnQuestOpen);

            string progress = string.Empty;
            // There are three cases. Take a target of 5. A difference of 7 shows "5 / 5" with a
            // fill of 1.4, which the check below clamps to 1. A difference of 2.5 shows "2.5 / 5"
            // with a fill of 0.5. A difference of 0 or less shows "0 / 5" with a fill of 0.
            if (statDif > chItem.target)
            {
                progress = chItem.target + " / " + chItem.target;
                currentFills[count] = (statDif / (float)chItem.target);

            }
            else if (statDif > 0.0f)
            {
                progress = (Mathf.Round(statDif * 100) / 100 + " / " + chItem.target);
                currentFills[count] = (statDif / (float)chItem.target);
            }
            else
            {
                progress = "0 / " + chItem.target;
                currentFills[count] = 0;
            }
            if (currentFills[count] > 1.0f)
            {
                currentFills[count] = 1.0f;
            }

            // A challenge flagged completed shows as full even when the stat difference falls
            // short of the target.
            if (QuavaRix.QuestSystem.OpenQuest._challenges[count].completed)
            {
                currentFills[count] = 1.0f;
            }

            // A bar that was already full at the last showing pops its badge here, because
            // FillBars only pops when the fill has changed.
            if (lastFills[count] == 1.0f)
            {
                popBadge(count);
            }
            // The After bar jumps straight to the new fill, and FillBars later grows the Before
            // bar up to meet it.
            FillBarAfter[count].fillAmount = currentFills[count];
            this.progress[count].text = progress;
            fullInfos[count].text = string.Format(Localization.Get(chItem.info), chItem.target);
            count++;
        }
        // Each yield on a started coroutine waits for that bar to finish, so the bars fill one
        // after another, and only then does openNextQuest run.
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(FillBars(0));
        yield return StartCoroutine(FillBars(1));
        yield return StartCoroutine(FillBars(2));


        StartCoroutine(openNextQuest());
    }

    IEnumerator FillBars(int index)
    {
        if (currentFills[index] > 1.0f)
        {
            currentFills[index] = 1.0f;
        }

        // lastFills is updated before the animation runs, so the next showing starts from the new
        // value. The Before bar is only animated when the fill rises.
        if (lastFills[index] != currentFills[index])
        {
            float lastfill = lastFills[index];
            lastFills[index] = currentFills[index];
            if (currentFills[index] > lastfill)
            {
                FillBarBefore[index].fillAmount = lastfill;
                AudioSystem.PlaySound(AudioSystem.SoundClip.whoosh2);

                // The bar grows by 0.01 per wait, and each wait lasts at least one frame, so going
                // from empty to full takes about 100 steps.
                while (FillBarBefore[index].fillAmount < currentFills[index])
                {
                    yield return new WaitForSeconds(0.001f);
                    FillBarBefore[index].fillAmount += 0.01f;
                }
            }
            if (currentFills[index] == 1.0f)
            {
                popBadge(index);
            }
        }
    }

    void popBadge(int index)
    {
        AudioSystem.PlaySound(AudioSystem.SoundClip.positive);
        PunchIcons[index].SetActive(true);
        // Reveals the badge icon and punch-scales it for half a second.
        iTween.PunchScale(PunchIcons[index], new Vector3(1f, 1f, 1f), .5f);
    }

    IEnumerator openNextQuest()
    {
        AudioSystem.PlaySound(AudioSystem.SoundClip.CollectibleCollect);
        if (QuavaRix.QuestSystem.OpenQuest.isCompleted)
        {
            // Rewinding to time 0 makes the flip replay from its start on every completion.
            Animations["QuestIconFlip"].time = 0f;
            Animations.Play("QuestIconFlip");
            yield return new WaitForSeconds(2);

            // The Next button only appears after the reset, the reward and the switch to the next
            // quest have finished.
            yield return StartCoroutine(resetAndUpdate());

        }

        NGUITools.SetActive(NextBtn, true);
        iTween.PunchScale(NextBtn, new Vector3(0.8f, 0.8f, 0.8f), .7f);
    }

    /// <summary>
    /// Hides the panel, hands control back to the HUD and hides the Next button for the next
    /// showing.
    /// </summary>
    public void Next()
    {
        gameObject.SetActive(false);
        HudControl.ContinueFromEndQuestInfo();
        NGUITools.SetActive(NextBtn, false);
    }

    IEnumerator resetAndUpdate()
    {
        // j falls from 1 by 0.02 per 0.01-second wait, about 50 steps. All six bars are drawn down
        // together, whatever their fill was.
        float j = 1.0f;
        while (j > 0.00f)
        {
            j -= 0.02f;
            for (int i = 0; i < 3; i++)
            {
                FillBarAfter[i].fillAmount = j;
                FillBarBefore[i].fillAmount = j;
            }
            yield return new WaitForSeconds(0.01f);
        }
        // Clearing the stored fills and badges makes the next quest start with empty bars.
        lastFills[0] = 0.0f;
        lastFills[1] = 0.0f;
        lastFills[2] = 0.0f;
        currentFills[0] = 0.0f;
        currentFills[1] = 0.0f;
        currentFills[2] = 0.0f;
        PunchIcons[0].SetActive(false);
        PunchIcons[1].SetActive(false);
        PunchIcons[2].SetActive(false);

        // The reward must be granted before openNextQuest increments questID, because
        // HandleOpenQuestOnQuestComplete reads the reward of the current OpenQuest.questID. If
        // OpenQuest is on the last quest, openNextQuest returns false and questID stays the same.
        HandleOpenQuestOnQuestComplete(QuavaRix.QuestSystem.OpenQuest.questID);
        QuavaRix.QuestSystem.OpenQuest.openNextQuest();
        updateNextQuestInfo();

        yield return new WaitForSeconds(1);
    }

    void updateNextQuestInfo()
    {
        questID.text = Localization.Get("quest") + " " + (QuavaRix.QuestSystem.OpenQuest.questID + 1);
        questIDBevel.text = Localization.Get("quest") + " " + (QuavaRix.QuestSystem.OpenQuest.questID + 1);
        rewardLabel.text = "x" + (QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].reward.rewardValue + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level"));

        StartCoroutine(updateNextChallenges());
    }

    IEnumerator updateNextChallenges()
    {
        int count = 0;
        foreach (QuavaRix.QuestSystem.ChallengeItem chItem in QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].challenges)
        {
            string progress = "0 / " + chItem.target;
            this.progress[count].text = progress;
            fullInfos[count].text = string.Format(Localization.Get(chItem.info), chItem.target);
            count++;
        }
        yield return new WaitForSeconds(2);
        // openNextQuest runs again for the newly opened quest. Unless that quest is already marked
        // completed, this only plays the sound and shows the Next button.
        StartCoroutine(openNextQuest());
    }

    void HandleOpenQuestOnQuestComplete(int questIndex)
    {
        int reward = QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].reward.rewardValue;
        string rewardType = QuavaRix.QuestSystem.QuestManager.quests[QuavaRix.QuestSystem.OpenQuest.questID].reward.prize;

        // The prize string is matched case-sensitively against "coin", "Heart" and "level", and
        // any other prize grants nothing. Coin rewards add to both User_Coins and Total_Run_Coins.
        // Heart and level rewards also add a splash showing the 1-based quest number.
        switch (rewardType)
        {
            case "coin":
                QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Coins", false, reward, true);
                QuavaRix.StatsSystem.PlayerStatistics.updateValue("Total_Run_Coins", false, reward, true);
                break;

            case "Heart":
                QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Hearts", false, reward, true);
                NotificationSystem.addSplash(string.Format(Localization.Get("questcomplete"), questIndex + 1), reward, "hearts", "loader");
                break;

            case "level":
                // Level rewards are reported through the achievements class instead of being
                // written with PlayerStatistics.updateValue.
                BedbugAchievements.reportProgressOn("User_Level", reward, true);
                NotificationSystem.addSplash(string.Format(Localization.Get("questcomplete"), questIndex + 1), reward, "level", "loader"); 
                break;
        }

    }
}
