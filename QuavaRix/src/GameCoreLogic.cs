/*
 * Central game object that sets the frame rate, loads saved statistics and quests, picks a
 * first-run language and drives the loading screen. Awake keeps a single instance and restores
 * saved data before anything else runs. Start optionally loads levelToLoad asynchronously, and
 * Update polls that operation to fill the loader bar and rotate joke comments. Static fields hold
 * upgrade values and item counts that other scenes read, and the static pause and resume methods
 * set the global time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QuavaRix.StatsSystem;
using QuavaRix.QuestSystem;
using System;
using System.Linq;

public class GameCoreLogic : MonoBehaviour 
{
#region Visual Data
	/// <summary>
	/// Applied to Application.targetFrameRate in Awake.
	/// </summary>
	public static int targetFps = 30;
    /// <summary>
    /// Scene index loaded when autoload is set; a non-zero value also keeps this object alive
    /// across scene loads.
    /// </summary>
    public int levelToLoad = 0;
    public bool autoload = false;
#endregion

#region ScoreMultipliers
	/// <summary>
	/// Static, so these values are shared by every scene and survive scene loads independently of
	/// this component.
	/// </summary>
	public static int scoreMultiplier = 1;
    public static int magnetDuration = 1;
	public static int GasTankSize = 1;
	public static int boosterDuration = 1;
	public static float magnetRange = 1.5f;
#endregion
	public static int CameraEffectSet = 0; //Is it gameboy, metallic, glitter, etc
    //store these so the scenes know what we have available
	
	List<string> loaderComments = new List<string>();

    
	//visible objects in the world
    private HUDControl HUD;
    /// <summary>
    /// Set only when autoload starts a load; Update polls it until isDone.
    /// </summary>
    private AsyncOperation asyncOperation;
    public static int mysteryBoxesOwned;
    public static int helmetsOwned;
    public static int getOutOfJailsOwned;
    public static int boostersOwned;
    private bool doneLoadingScene = false;
    public UILabel loaderText;
    public UISprite loaderBar;
	
	
	void Awake()
	{
		// The array includes this instance, so more than one means another copy already exists;
		// only this component is destroyed, not its GameObject.
		GameCoreLogic[] objs = FindObjectsOfType<GameCoreLogic>();
        if (objs.Length > 1)
        {
            DestroyImmediate(this);
            return;
        }
        
        Application.targetFrameRate = targetFps;
        PlayerStatistics.DeserializeStatistics();
        OpenQuest.DeserializeOpenQuest();
        
        // The language is chosen from the system language only while firstpopup is 0; unlisted
        // languages leave the current localization as it is.
        if(PlayerStatistics.getValue("firstpopup")==0)
        {
	        string language = Application.systemLanguage.ToString();
	            
            // These indexes must match the order of the names array in SetLocalization.
            Dictionary<string, int> languageDict = new Dictionary<string,int>();
            languageDict.Add("English", 0);
            languageDict.Add("Spanish", 1);
            languageDict.Add("French", 2);
            languageDict.Add("German", 3);
            languageDict.Add("Portuguese", 4);
            
            if(languageDict.ContainsKey(language))
            {
                SetLocalization(languageDict[language]);
                PlayerStatistics.updateValue("Option_Language", languageDict[language], false);
            }
        }
        
	}
    
    void SetLocalization(int id)
    {
        // Localization names for indexes 0 to 4; German maps to Deutsch and Portuguese to
        // Portugues.
        string[] languages = new string[]{"English","Spanish","French","Deutsch","Portugues"};
        Localization.language = languages[id];
    }
    
	/// <summary>
	/// Runs as a coroutine: it waits half a second before starting the async load and sets
	/// auto-rotation only after the load finishes, or at once when autoload is off.
	/// </summary>
	IEnumerator Start()
	{
		//LOADER SCENE START
		loaderComments.Add("Taking a Break...");
		loaderComments.Add("Paying Fines...");
		loaderComments.Add("Adjusting Wings...");
		loaderComments.Add("Refueling Rocket...");
		loaderComments.Add("Planning Route...");
		loaderComments.Add("Fixing Hair...");
		loaderComments.Add("Wearing Gloves...");
		loaderComments.Add("Practicing Woohoo!");
		loaderComments.Add("Learning to fly...");
		loaderComments.Add("Putting Sugar on Donuts...");
		loaderComments.Add("Wearing Jacket...");
		loaderComments.Add("Slaking...");
		loaderComments.Add("Meditating...");
		loaderComments.Add("Painting Wheels...");
		loaderComments.Add("Raising a Zombie...");
		loaderComments.Add("Hunting Sheep...");
		
		if (levelToLoad != 0)
			DontDestroyOnLoad(gameObject);
		
		if (autoload)
		{
			yield return new WaitForSeconds(.5f);
				
			asyncOperation = Application.LoadLevelAsync(levelToLoad);
			yield return asyncOperation;
		}
		
        Screen.orientation = ScreenOrientation.AutoRotation;

		
	}

	
	/// <summary>
	/// Progress, in percent, at the last comment change.
	/// </summary>
	float oldProgress = 0f;
	float curProgress = 0f;


	public void Update()
	{
		if (asyncOperation != null && !doneLoadingScene)
		{
			curProgress = asyncOperation.progress * 100;
			// A new comment appears each time progress climbs more than 10 points past the last
			// change: from 0, reaching 12 shows one, and the next needs more than 22.
			if (oldProgress + 10f < curProgress)
			{
				oldProgress = curProgress;				
				updateLoaderComment();
			}
			loaderBar.fillAmount = asyncOperation.progress;
			if(asyncOperation.isDone)
			{
				
				// Stops Update from polling the finished operation.
				doneLoadingScene = true;	
				
				Debug.Log("SCENE DONE LOADING!");
			}
		}
	}
	
	void updateLoaderComment()
	{
		int randomComment = UnityEngine.Random.Range(0, loaderComments.Count);
		loaderText.text = loaderComments[randomComment];
		// Removing the shown comment keeps it from repeating during this load.
		loaderComments.RemoveAt(randomComment);
	}
	
	void OnEnable()
	{
        // Subscribed to the static event only while enabled, so a disabled or destroyed component
        // is not called.
        OpenQuest.OnChallengeComplete += HandleOpenQuestOnChallengeComplete;
	}

    void OnDisable()
	{
        OpenQuest.OnChallengeComplete -= HandleOpenQuestOnChallengeComplete;
	}
	void HandleOpenQuestOnQuestComplete(int questIndex)
	{
        // The reward comes from the quest at OpenQuest.questID; questIndex is only shown, 1-based,
        // in the splash text.
        int unit = QuestManager.quests[OpenQuest.questID].reward.rewardValue;
        string prize = QuestManager.quests[OpenQuest.questID].reward.prize;
        switch(prize)
        {
        case "coin":
            // Coins raise both the player's balance and the run total, with no splash.
            PlayerStatistics.updateValue("User_Coins", false, unit, true);
            PlayerStatistics.updateValue("Total_Run_Coins", false, unit, true);
            break;
        case "Heart":
            PlayerStatistics.updateValue("User_Hearts", false, unit, true);
            NotificationSystem.addSplash(string.Format(Localization.Get("questcomplete"), questIndex+1), unit, "hearts", "loader");
            break;
        case "level":
            BedbugAchievements.reportProgressOn("User_Level", unit, true);
            int userlvl = (int)PlayerStatistics.getValue("User_Level");
            // HUD is looked up once and then cached.
            if(HUD == null)
                HUD = FindObjectOfType(typeof(HUDControl)) as HUDControl;
                
            HUD.setLevel(userlvl);
            NotificationSystem.addSplash(string.Format(Localization.Get("questcomplete"), questIndex+1), unit, "level", "loader");

            break;
        }
	}

    void HandleOpenQuestOnChallengeComplete(ChallengeItem challenge)
    {
        NotificationSystem.addSplash(Localization.Get(challenge.type), 0, string.Empty, challenge.type);
        
    }
    
    private void showGifts()
	{
		print("Show Gifts");
	}

	public static void pauseGame()
	{
		// A time scale of 0 also halts time-scaled waits such as WaitForSeconds.
		Time.timeScale = 0;
	}
    
	public static void resumeGame()
	{
		Time.timeScale = 1;
	}
}
