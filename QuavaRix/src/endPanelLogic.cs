/*
 * Runs the end-of-run results panel. endRunStats is the entry point: it reads the run's statistics
 * from PlayerStatistics, shows bonus totals and counts score, coins and distance up on their
 * labels, then goes down one of two paths. If badgeTotalPanel is active, startBadgeCount shows one
 * paper badge per category and adds the bonus to the gift bar. Otherwise showBadges spawns heroic
 * badges, tallies their gift points and drains that tally into the gift bar. Both paths then light
 * the gifts whose fill thresholds are passed, and the badge path goes on to the world-ranking
 * view. Gift clicks, the double-coins purchase and fastForwardStats act on the same bar, labels
 * and statistics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QuavaRix.StatsSystem;


public class endPanelLogic : MonoBehaviour {
	
	public UILabel scoreLabel;
	public UILabel coinsLabel;
	public UILabel distanceLabel;
	public GameObject giftBarGo;
	public UISprite giftBar;
	public UISprite giftBarShadow;
	public GameObject giftRocket;
	public GameObject giftGhost;
	public GameObject giftGas;
	public GameObject giftEgg;
	public GameObject giftHeart;
	public GameObject themeRocket;
	public Animation giftAnimation;
	public UILabel giftLabel;
	public GameObject badge_Paper;
	public UISprite badge_Icon;
	public UILabel badge_title;
	public UILabel badge_count;
	public ParticleEmitter badge_dust;
	public Animation badge_Anim;
	public UILabel coinsCount;
	public UILabel ghostsCount;
	public UILabel closeCount;
	public UILabel glidesCount;
	public UILabel groupsCount;
	public UILabel collectsCount;
	public UILabel friendsCount;
	public UILabel rocketsCount;
	public UILabel totalCount;
	public GameObject badgePanel;
	public GameObject badgeTotalPanel;
	/// <summary>
	/// Set to 1 once startBadgeCount or fastForwardStats has added totalBonus to the gift bar, so
	/// fastForwardStats does not add it a second time; endRunStats resets it to 0.
	/// </summary>
	private int statsCounted = 0;
	/// <summary>
	/// Multiplier read from "IAP_Double_Coins". It scales the coins stored in endRunStats, and
	/// addCoins checks whether it is above 1 to choose between the lit x2 and the purchase offer.
	/// </summary>
	private float coinsMulti;
	private float coinPoints;
	private float ghostsPoints;
	private float closePoints;
	private float glidesPoints;	
	private float groupPoints;
	private float collectsPoints;
	private float friendsPoints;
	private float rocketPoints;
	/// <summary>
	/// Sum of the eight per-category bonuses. The badge path puts it on the gift bar at 0.0005 fill
	/// per point.
	/// </summary>
	private float totalBonus;

	public ghostControler GhostControler;	

	//Prefabs
	public GameObject rocketBadgePrefab;
	public GameObject ghostBadgePrefab;
	public GameObject closecallBadgePrefab;
	public GameObject glideTimeBadgePrefab;
	public GameObject groupsBadgePrefab;
	public GameObject collectBadgePrefab;
	public GameObject friendsBadgePrefab;
	public GameObject challengeBadgePrefab;
	public GameObject duckBadgePrefab;
	public GameObject jumpBadgePrefab;
	public UITable badgeTable;

	//Heroics
	public UILabel heroicExplain;
	public UILabel runStat;
	public UILabel heroicQuantity;
	public UILabel totalGiftPoints;
	public UIScrollView BadgesScrollView;
	public GameObject HeroicsGO;
	public GameObject TotalsGO;

	//World Dom
	public GameObject WorldDominationGO;
	public GameObject WorldActive;
	public GameObject WorldNotActive;
	public UILabel WorldDominationLabel;
	public UILabel WorldTextLabel;

	public GameObject heroicsBtn;
	public GameObject worldBtn;

	/// <summary>
	/// Tally sound shared by countGiftPoints, addPointsToGiftBar and fastForwardStats, so that
	/// stopping coroutines early can also silence it.
	/// </summary>
	private AudioSource Tallying;

	/// <summary>
	/// Run coins without the multiplier, kept so that a later double-coins purchase knows how many
	/// coins to show doubled and add again.
	/// </summary>
	private float pointsToAddInDoubleCoinsPurchase;

	/// <summary>
	/// One heroic category: a run statistic, the amount of it that earns one badge (divider), and
	/// the gift points each badge is worth. For example Run_DuckObstacles = 60 with divider 25
	/// gives 2 badges and 2 × 50 = 100 gift points.
	/// </summary>
	public class Heroic{
		public string stat;
		public string info;
		public string infoplural;
		public string pre;
		public string aft;
		public float divider;
		public float runstat;
		public int badgeValue;
		public GameObject prefab;
		
		public Heroic(string stat, string info, string infoplural, float divider, int badgeValue, GameObject prefab, string pre="", string aft=""){
			this.stat = stat;
			this.info = info;
			this.infoplural = infoplural;
			this.divider = divider;
			this.badgeValue = badgeValue;
			this.prefab = prefab;
			this.pre = pre;
			this.aft = aft;
		}
		/// <summary>
		/// Re-reads the statistic into runstat before it divides, so getStatValue and getInfo only
		/// show current data after this getter or getBadges has been called.
		/// </summary>
		public int getGiftPoints{
			get{
				runstat = PlayerStatistics.getValue(stat);
				return Mathf.FloorToInt(runstat/divider) * badgeValue;
			}
		}
		/// <summary>
		/// Same floor division as getGiftPoints without the badge value, e.g. glide time 7.4 s / 3
		/// gives 2 badges. It also refreshes runstat.
		/// </summary>
		public int getBadges{
			get{
				runstat = PlayerStatistics.getValue(stat);
				return Mathf.FloorToInt(runstat/divider);
			}
		}
		/// <summary>
		/// Returns the value cached by the last getBadges or getGiftPoints call and does not read
		/// the statistic itself.
		/// </summary>
		public float getStatValue{
			get{
				return runstat;
			}
		}
		/// <summary>
		/// Plural text only when runstat is above 1; a value of exactly 1 gets the singular.
		/// </summary>
		public string getInfo{
			get{
				if(runstat > 1){
					return infoplural;
				}
				return info;
			}
		}
	}

	/// <summary>
	/// Built once by setupHeroics. The list order is the order in which showBadges presents the
	/// categories.
	/// </summary>
	List<Heroic> listOfHeroics;
	
	/// <summary>
	/// Needs the badge prefab fields assigned first, because each Heroic stores the prefab
	/// reference given here.
	/// </summary>
	void setupHeroics(){	

		heroicExplain.text = string.Empty;

		listOfHeroics = new List<Heroic>();
		listOfHeroics.Add(new Heroic( "Run_ChallengesCompleted", "Challenge Completed", "Challenges Completed",
		                             1f, 50, challengeBadgePrefab));
		listOfHeroics.Add(new Heroic( "Run_DuckObstacles", "Obstacle Ducked", "Obstacles Ducked",
		                             25f, 50, duckBadgePrefab));
		listOfHeroics.Add(new Heroic( "Run_JumpObstacles", "Obstacle Jumped", "Obstacles Jumped",
		                             25f, 50, jumpBadgePrefab));															  
		listOfHeroics.Add(new Heroic( "Run_RocketsUsed", "Rocket Jump", "Rocket Jumps",
		                             2f, 50, rocketBadgePrefab));
		listOfHeroics.Add(new Heroic( "Run_CloseCalls", "Close Call", "Close Calls",
		                             5f, 50, closecallBadgePrefab));
		listOfHeroics.Add(new Heroic( "Run_FriendsPulverized", "Friend pulverized", "Friends pulverized",
		                             1f, 50, friendsBadgePrefab));
		listOfHeroics.Add(new Heroic( "Run_CollectiblesCollected", "Collectible Collected", "Collectibles Collected",
		                             1f, 10, collectBadgePrefab));
		// Glide time is fractional, so it carries the "s" suffix for display and a 3-second
		// divider.
		listOfHeroics.Add(new Heroic( "Run_Glide_Time", "Summed Gliding", "Summed Gliding", 
		                             3f, 50, glideTimeBadgePrefab, string.Empty, "s"));
		listOfHeroics.Add(new Heroic( "Run_Chostings", "Ghosting Used", "Ghostings Used",
		                             1f, 25, ghostBadgePrefab));
		listOfHeroics.Add(new Heroic( "Run_FireCoinsCompleted", "Coin Group Gathered", "Coin Groups Gathered",
		                             1f, 25, groupsBadgePrefab));
	}

	public void EndButton1(){
		EndButtons(1);
	}
	public void EndButton2(){
		EndButtons(2);
	}
	/// <summary>
	/// Switches between three views: 0 shows the totals and heroics with no nav buttons, 1 shows
	/// world domination with a button back to heroics, and 2 shows heroics with a button to the
	/// world view. Any other value changes nothing.
	/// </summary>
	void EndButtons(int i){
		switch(i){
		case 0:
			NGUITools.SetActive(TotalsGO, true);
			NGUITools.SetActive(worldBtn, false);
			NGUITools.SetActive(heroicsBtn, false);
			NGUITools.SetActive(WorldDominationGO, false);
			NGUITools.SetActive(HeroicsGO, true);
			break;
		case 1:
			NGUITools.SetActive(TotalsGO, false);
			NGUITools.SetActive(worldBtn, false);
			NGUITools.SetActive(heroicsBtn, true);
			NGUITools.SetActive(WorldDominationGO, true);
			NGUITools.SetActive(HeroicsGO, false);
			break;
		case 2:
			NGUITools.SetActive(TotalsGO, false);
			NGUITools.SetActive(worldBtn, true);
			NGUITools.SetActive(heroicsBtn, false);
			NGUITools.SetActive(WorldDominationGO, false);
			NGUITools.SetActive(HeroicsGO, true);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// When true, badges pile up in the table across categories and scroll it. When false,
	/// showBadges clears the table after each category.
	/// </summary>
	public bool SummedBadges = true;

	/// <summary>
	/// Starts from view 0 and builds the heroics list lazily, on the first call only.
	/// </summary>
	public void endRunStats() {
		EndButtons(0);

		if(listOfHeroics == null){
			setupHeroics();
		}

		// Starts the gift animation from time 0 with negative speed, the reverse of the forward
		// play that award uses.
		giftAnimation["giftAnimation"].time = 0;
		giftAnimation["giftAnimation"].speed = -1;
		giftAnimation.Play("giftAnimation");

		//meh... just grab the values
		coinsMulti 		= PlayerStatistics.getValue("IAP_Double_Coins");
		coinPoints 		= PlayerStatistics.getValue("Run_Coins");
		ghostsPoints 	= PlayerStatistics.getValue("Run_Chostings")*10;
		closePoints 	= PlayerStatistics.getValue("Run_CloseCalls")*5;
		glidesPoints 	= Mathf.Round(PlayerStatistics.getValue("Run_Glide_Time"))*3;	
		groupPoints 	= PlayerStatistics.getValue("Run_FireCoinsCompleted")*5;
		collectsPoints 	= PlayerStatistics.getValue("Run_CollectiblesCollected")*2;
		friendsPoints 	= PlayerStatistics.getValue("Run_FriendsPulverized")*100;
		rocketPoints 	= PlayerStatistics.getValue("Run_RocketsUsed")*10;

		BedbugAchievements.reportProgressOn("Total_FriendsPulverized", PlayerStatistics.getValue("Run_FriendsPulverized"), true);
		BedbugAchievements.reportProgressOn("Total_Glide_Time", PlayerStatistics.getValue("Run_Glide_Time"), true);

		coinsCount.text 	= "+"+coinPoints.ToString();
		ghostsCount.text	= "+"+ghostsPoints.ToString();
		closeCount.text		= "+"+closePoints.ToString();
		glidesCount.text	= "+"+glidesPoints.ToString();
		groupsCount.text	= "+"+groupPoints.ToString();
		collectsCount.text 	= "+"+collectsPoints.ToString();
		friendsCount.text	= "+"+friendsPoints.ToString();
		rocketsCount.text	= "+"+rocketPoints.ToString();

		// For example, 120 coins + 15 close calls + 24 glide gives a totalBonus of 159, which the
		// badge path later adds to the bar as 0.0795 fill.
		totalBonus 			= coinPoints + ghostsPoints + closePoints + glidesPoints + groupPoints + collectsPoints + friendsPoints +rocketPoints;
		totalCount.text		= "+"+totalBonus.ToString();

		//see how the bar looks
		giftBar.fillAmount = PlayerStatistics.getValue("User_SP");
		giftBarShadow.fillAmount = PlayerStatistics.getValue("User_SP");
		if(giftBar.fillAmount > 0.2f){ //rocket
			NGUITools.SetActive(giftRocket, true);
		}
		if(giftBar.fillAmount > 0.39f){ //ghost
			NGUITools.SetActive(giftGhost, true);
		}
		if(giftBar.fillAmount > 0.59f){ //gas
			NGUITools.SetActive(giftGas, true);
		}
		if(giftBar.fillAmount > 0.79f){ //egg
			NGUITools.SetActive(giftEgg, true);
		}
		if(giftBar.fillAmount > 0.99f){ //heart
			NGUITools.SetActive(giftHeart, true);
		}

		// Stores the run's coins times the multiplier as soon as the panel opens, independent of
		// the label animation.
		PlayerStatistics.updateValue("User_Coins", (coinPoints*coinsMulti), true);
		pointsToAddInDoubleCoinsPurchase = coinPoints;

		// These three counters run in parallel. Score and distance count in steps of 10.
		StartCoroutine(addPoints(scoreLabel, "Run_Score", string.Empty, 10, false, true));
		StartCoroutine(addCoins(coinsLabel, coinPoints, coinsMulti));
		StartCoroutine(addPoints(distanceLabel, "Run_Distance", "m", 10, false, false));

		// The paper-badge path starts its coroutines by name so that fastForwardStats can stop
		// them with StopCoroutine(string), which only reaches coroutines started by name.
		if(badgeTotalPanel.activeSelf == true){
			statsCounted = 0;
			StartCoroutine("startBadgeCount");
			StartCoroutine("playRandomAnimation");
		}
		else{
			// The heroic path clears old badges and stores the gift points to User_SP at once. The
			// animated bar fill in showBadges and addPointsToGiftBar then shows the same points.
			emptyBadgeTable();
			fastCountBadges();
			StartCoroutine(showBadges());
		}
	}

	void fastCountBadges(){
		int totalBadgePoints = 0;
		foreach(Heroic _heroic in listOfHeroics){
			totalBadgePoints += _heroic.getGiftPoints;
		}
		// Each gift point is worth 0.0005 of bar fill, as addPointsToGiftBar fills the bar, so 100
		// points store 0.05.
		float giftBarPoints = totalBadgePoints * 0.0005f;
		PlayerStatistics.updateValue("User_SP", giftBarPoints, true);
	}

	/// <summary>
	/// Destroys every existing badge in the table at once, so Reposition in showBadges does not lay
	/// out leftovers from an earlier run. Entries already destroyed come back null and are skipped.
	/// </summary>
	void emptyBadgeTable (){
		List<Transform> tableChildren = badgeTable.children;
		if(tableChildren.Count > 0){
			foreach(Transform oldBadge in tableChildren){
				if(oldBadge != null){
					DestroyImmediate(oldBadge.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// For each heroic with at least one badge: show its stat, caption and per-badge amount, spawn
	/// its badges one by one, then tally its gift points. Afterwards the whole tally is drained
	/// into the bar.
	/// </summary>
	IEnumerator showBadges(){
		yield return new WaitForSeconds(0.4f);
		int countBadges = 0;
		foreach(Heroic _heroic in listOfHeroics){
			// getBadges must run before getStatValue and getInfo below, since it is what refreshes
			// runstat.
			int badges = _heroic.getBadges;
			if(badges > 0){

				runStat.text = _heroic.pre+_heroic.getStatValue.ToString("#.##")+_heroic.aft;
				heroicExplain.text = _heroic.getInfo;
				// Shows the divider, the amount needed per badge, with the same prefix and suffix
				// as the stat.
				heroicQuantity.text = _heroic.pre+_heroic.divider.ToString("#.##")+_heroic.aft;

				AudioSystem.PlaySound("woosh5", false);
				iTween.PunchScale(heroicExplain.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
				yield return new WaitForSeconds(0.4f);
				// Each badge is parented to the table at local origin and scale 1. The table then
				// re-lays out, so the new badge takes its grid slot.
				for(int i=0;i<badges;i++){
					GameObject heroicBadge = Instantiate(_heroic.prefab) as GameObject;
					heroicBadge.transform.parent = badgeTable.transform;
					heroicBadge.transform.localPosition = Vector3.zero;
					heroicBadge.transform.localScale = new Vector3(1f, 1f, 1f);
					AudioSystem.PlaySound("lootcoin2", false);
					badgeTable.Reposition();

					//time to scroll up the scrollView!
					if(countBadges > 11 && SummedBadges){
						BadgesScrollView.contentPivot = UIWidget.Pivot.BottomLeft;
						BadgesScrollView.ResetPosition();
					}

					countBadges += 1;

					// Reports one unit per badge spawned, so 5 badges report 5 separate progress
					// steps.
					BedbugAchievements.reportProgressOn("Total_Badges", 1, true);

					iTween.PunchScale(heroicBadge, new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
					yield return new WaitForSeconds(0.3f);
				}
				// Waits for this category's tally to finish before the next category starts, so
				// the totals label is never updated by two tallies at once.
				yield return StartCoroutine(countGiftPoints(_heroic.getGiftPoints));
				if(!SummedBadges){
					emptyBadgeTable();
				}
			}
		}
		yield return new WaitForSeconds(0.7f);
		StartCoroutine(addPointsToGiftBar());
	}

	/// <summary>
	/// Adds points onto the number already shown in totalGiftPoints. The label must hold an
	/// integer, since int.Parse throws otherwise.
	/// </summary>
	IEnumerator countGiftPoints(int points){
		totalGiftPoints.color = Color.white;
		int textPoints = int.Parse(totalGiftPoints.text);
		Tallying = AudioSystem.PlaySound("tally", true);
		// The count moves in steps of 2, the last step of an odd amount by 1.
		while(points>0){
			textPoints += Mathf.Min(points, 2);
			totalGiftPoints.text = textPoints.ToString();
			points -= 2;
			yield return new WaitForSeconds(0.001f);
		}
		if(Tallying != null){Tallying.Stop();}
		Tallying = null;
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Drains the tally into the bar: each step removes up to 2 points and adds 0.001 fill, so 250
	/// points take 125 steps and add 0.125.
	/// </summary>
	IEnumerator addPointsToGiftBar(){
		totalGiftPoints.color = Color.yellow;
		int textPoints = int.Parse(totalGiftPoints.text);
		float barPoint = 0.001f; //2 on total
		Tallying = AudioSystem.PlaySound("tally", true);
		// The loop stops at zero; the last step of an odd total takes 1.
		while(textPoints>0){
			textPoints -= Mathf.Min(textPoints, 2);
			giftBar.fillAmount += barPoint;
			giftBarShadow.fillAmount += barPoint;
			totalGiftPoints.text = textPoints.ToString();
			yield return new WaitForSeconds(0.001f);
		}
		if(Tallying != null){Tallying.Stop();}
		// The gift check runs alongside the 2-second wait, after which the view switches to world
		// domination.
		StartCoroutine(checkGifts());
		
		yield return new WaitForSeconds(2f);
		EndButtons(1);
		StartCoroutine(CountWorldDomination());
	}

	public void socialAuthenticate(){
		socialPlatform.Authenticate();
	}
	/// <summary>
	/// Counts up to the percentile for the best stored score. A percentile of -1 shows the
	/// not-active view and ends at once.
	/// </summary>
	IEnumerator CountWorldDomination(){
		//Load stuff from Leaderboard!
		WorldTextLabel.text = string.Empty;
		float bestScore = PlayerStatistics.getValue("Best_Score");
		float percentile = socialPlatform.Percentile(bestScore);
		if(percentile == -1f){
			NGUITools.SetActive(WorldNotActive, true);
			NGUITools.SetActive(WorldActive, false);
			yield break;
		}
		else{
			NGUITools.SetActive(WorldNotActive, false);
			NGUITools.SetActive(WorldActive, true);
		}
		// Steps by 1 while the percentile is 9 or more away, then by 0.1, rounding to one decimal
		// each time. For a percentile of 23.4, this goes 0, 1, … 15, then 15.1, 15.2, and so on.
		float current = 0f;

		while(current < percentile){
			WorldDominationLabel.text = current+"%";
			yield return new WaitForSeconds(0.01f);
			if(percentile-current < 9){
				current = Mathf.Round((current+0.1f)*10)/10;
			}
			else{
				current = Mathf.Round((current+1f)*10)/10;
			}
		}
		// Later checks overwrite earlier ones, so the lowest threshold that applies wins: 95 and
		// up gives world10, 35 to below 95 gives world5, 25 to below 35 gives world4, 10 to below
		// 25 gives world3, 5 to below 10 gives world2, and under 5 gives world1. For example, 30
		// gives world4.
		string worldText = Localization.Get("world10");
		if(percentile < 95)
			worldText = Localization.Get("world5");
		if(percentile < 86)
			worldText = Localization.Get("world5");
		if(percentile < 75)
			worldText = Localization.Get("world5");
		if(percentile < 65)
			worldText = Localization.Get("world5");
		if(percentile < 55)
			worldText = Localization.Get("world5");
		if(percentile < 45)
			worldText = Localization.Get("world5");
		if(percentile < 35)
			worldText = Localization.Get("world4");
		if(percentile < 25)
			worldText = Localization.Get("world3");
		if(percentile < 10)
			worldText = Localization.Get("world2");
		if(percentile < 5)
			worldText = Localization.Get("world1");

		WorldTextLabel.text = worldText;
		iTween.PunchScale(WorldTextLabel.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
	}

	/// <summary>
	/// Counts the label up by 1 per coin. Each wait is 0.1 s divided by the coins still left, so
	/// the count slows toward the end; for 4 coins the waits are 0.025, 0.033, 0.05 and 0.1 s. Zero
	/// coins leaves the label as it is.
	/// </summary>
	IEnumerator addCoins(UILabel labelToAdd, float coins, float multiplier){
		float pointsToCount = coins;
		float pointsToAdd = 0;
		int i=0;
		while(i<pointsToCount){
			pointsToAdd += 1;
			yield return new WaitForSeconds(0.1f/(pointsToCount-i));
			labelToAdd.text = pointsToAdd + string.Empty;
			i += 1;
		}
		// With a multiplier above 1 the x2 light comes on and the label jumps to the multiplied
		// amount. Otherwise the double-coins offer is shown and its tween started.
		if(multiplier > 1){
			yield return new WaitForSeconds(0.5f);
			switchDoubleCoinsLightsTo();
			print("light the x2 Sprite here");
			yield return new WaitForSeconds(0.5f);
			labelToAdd.text = (pointsToAdd*multiplier) + string.Empty;
			iTween.PunchScale(labelToAdd.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
		}
		else{
			NGUITools.SetActive(TweenDouble.transform.parent.gameObject, true);
			TweenDouble.PlayForward();
		}
	}

	public TweenScale TweenDouble;
	public GameObject doubleOn;
	public GameObject doubleOff;

	/// <summary>
	/// The two objects are always set opposite, so exactly one of the on and off states is active.
	/// </summary>
	void switchDoubleCoinsLightsTo(bool show = true){
		NGUITools.SetActive(doubleOn, show);
		NGUITools.SetActive(doubleOff, !show);
	}
	
	/// <summary>
	/// Subscribes both result handlers before the purchase starts. Each handler removes both
	/// subscriptions, so the handlers act for this one purchase only.
	/// </summary>
	public void buyDoubleCoins(){
		Transactions.onLiveTransactionComplete += HandleonLiveTransactionComplete;
		Transactions.onLiveTransactionfailed += HandleonLiveTransactionfailed;
		TweenDouble.enabled = false;
		Transactions.LivePurchase("com.obveno.quavarix.doublecoins");
	}

	void HandleonLiveTransactionfailed (string sku)
	{
		print("EndPanel >> Trans failed");
		Transactions.onLiveTransactionComplete -= HandleonLiveTransactionComplete;
		Transactions.onLiveTransactionfailed -= HandleonLiveTransactionfailed;
	}

	void HandleonLiveTransactionComplete (string sku)
	{
		print("EndPanel >> Trans Complete: "+sku);
		Transactions.onLiveTransactionComplete -= HandleonLiveTransactionComplete;
		Transactions.onLiveTransactionfailed -= HandleonLiveTransactionfailed;
		// Only the double-coins product changes the panel. The label shows twice the run's coins,
		// and the store receives the run's coins once more on top of the amount added in
		// endRunStats.
		if(sku == "com.obveno.quavarix.doublecoins"){
			NGUITools.SetActive(TweenDouble.transform.parent.gameObject, false);
			switchDoubleCoinsLightsTo();
			coinsLabel.text = (pointsToAddInDoubleCoinsPurchase*2) + string.Empty;
			PlayerStatistics.updateValue("User_Coins", pointsToAddInDoubleCoinsPurchase, true);
			iTween.PunchScale(coinsLabel.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
		}
	}

	/// <summary>
	/// Two modes. Without addToGiftBar the label counts a statistic in steps of multi. With it,
	/// totalBonus is added to the gift bar in one step and no label counts.
	/// </summary>
	IEnumerator addPoints(UILabel labelToAdd, string statToGet, string stringToAdd, int multi, bool addToGiftBar, bool startBadgeAnim){
		float pointsToCount;
		if(!addToGiftBar){
			pointsToCount = PlayerStatistics.getValue(statToGet);
		}
		else{
			pointsToCount = totalBonus;
		}
		float pointsToAdd = 0;
		if(!addToGiftBar){
			int i=0;
			// The label counts in steps of multi and ends at the stat itself.
			while(i<pointsToCount){
				pointsToAdd += multi;
				yield return new WaitForSeconds(0.1f/(pointsToCount-i));
				// Clamping keeps the last step from overshooting: a score of 35 with multi 10
				// shows 10, 20, 30, 35.
				labelToAdd.text = Mathf.Min(pointsToAdd, pointsToCount) + stringToAdd;
				i+= multi;
			}
		}
		if(addToGiftBar){
			AudioSystem.PlaySound("tallyOne", 1.2f, false);
			// Same 0.0005 fill per point as the heroic path, so a totalBonus of 400 adds 0.2.
			pointsToAdd = totalBonus*0.0005f;
			giftBar.fillAmount += pointsToAdd;
			giftBarShadow.fillAmount += pointsToAdd;
			iTween.PunchScale(giftBarGo, new Vector3(1.2f, 0, 0), 0.5f);
			// The new fill is stored from the shadow bar, which received the same increment as the
			// main bar.
			PlayerStatistics.updateValue("User_SP", giftBarShadow.fillAmount, false);
			StartCoroutine(checkGifts());
		}
	}

	/// <summary>
	/// Lights each earned gift in turn, 0.3 s apart, from rocket at 0.2 up to heart at 0.99 fill;
	/// each check is strictly greater than. It then asks for a review on the Google Play and Amazon
	/// builds.
	/// </summary>
	IEnumerator checkGifts(){
		if(giftBar.fillAmount > 0.2f){ //rocket
			NGUITools.SetActive(giftRocket, true);
			iTween.PunchScale(giftRocket, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			AudioSystem.PlaySound("coinGroupSuccess", 0.5f);
		}
		yield return new WaitForSeconds(0.3f);
		if(giftBar.fillAmount > 0.39f){ //ghost
			NGUITools.SetActive(giftGhost, true);
			iTween.PunchScale(giftGhost, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			AudioSystem.PlaySound("coinGroupSuccess", 0.5f);
		}
		yield return new WaitForSeconds(0.3f);
		if(giftBar.fillAmount > 0.59f){ //gas
			NGUITools.SetActive(giftGas, true);
			iTween.PunchScale(giftGas, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			AudioSystem.PlaySound("coinGroupSuccess", 0.5f);
		}
		yield return new WaitForSeconds(0.3f);		
		if(giftBar.fillAmount > 0.79f){ //egg
			NGUITools.SetActive(giftEgg, true);
			iTween.PunchScale(giftEgg, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			AudioSystem.PlaySound("coinGroupSuccess", 0.5f);
		}
		yield return new WaitForSeconds(0.3f);	
		if(giftBar.fillAmount > 0.99f){ //heart
			NGUITools.SetActive(giftHeart, true);
			iTween.PunchScale(giftHeart, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			AudioSystem.PlaySound("coinGroupSuccess", 0.5f);
		}

		if (AdsSystem.Instance.BuildPlatform == AdsSystem.platform.GooglePlay) {
			EtceteraAndroid.askForReview(1,0,1,"Hey dude!","Go tell others how great this game is. Good Karma always comes back.",false);
		} else if (AdsSystem.Instance.BuildPlatform == AdsSystem.platform.Amazon) {
			EtceteraAndroid.askForReview(1,0,1,"Hey dude!","Go tell others how great this game is. Good Karma always comes back.",true);
		}
	}

	/// <summary>
	/// Every gift click follows the same order: hide all gifts, drain the bar visually, zero
	/// User_SP, play the award animation, then grant the item. Choosing any one gift spends the
	/// whole bar.
	/// </summary>
	public void giftRocketClick(){
		closeAllGifts();
		StartCoroutine(emptyGiftBar());
		PlayerStatistics.updateValue("User_SP", 0f, false);
		award("CollectFireJump");
		giftLabel.text = "+5 Rockets";
		PlayerStatistics.updateValue("User_Rockets", 5f, true);
	}
	public void giftGhostClick(){
		closeAllGifts();
		StartCoroutine(emptyGiftBar());
		PlayerStatistics.updateValue("User_SP", 0f, false);
		award("HeadStart");
		giftLabel.text = "+3 HeadStarts";
		PlayerStatistics.updateValue("User_Headstarts", 3f, true);
	}
	public void giftGasClick(){
		closeAllGifts();
		StartCoroutine(emptyGiftBar());
		PlayerStatistics.updateValue("User_SP", 0f, false);
		award("CollectGus");
		giftLabel.text = "+1 Gas Canister";
		PlayerStatistics.updateValue("User_GasCans", 1f, true);
	}
	public void giftEggClick(){
		closeAllGifts();
		StartCoroutine(emptyGiftBar());
		PlayerStatistics.updateValue("User_SP", 0f, false);
		award("egg");
		giftLabel.text = "+3 Surprise Eggs";
		PlayerStatistics.updateValue("User_Eggs", 3f, true);
	}
	public void giftHeartClick(){
		closeAllGifts();
		StartCoroutine(emptyGiftBar());
		PlayerStatistics.updateValue("User_SP", 0f, false);
		award("Heart");
		giftLabel.text = "+5 Hearts";
		PlayerStatistics.updateValue("User_Hearts", 5f, true);
	}
	
	void closeAllGifts(){
		NGUITools.SetActive(giftRocket, false);
		NGUITools.SetActive(giftGhost, false);
		NGUITools.SetActive(giftGas, false);
		NGUITools.SetActive(giftEgg, false);
		NGUITools.SetActive(giftHeart, false);
	}

	/// <summary>
	/// Drains 0.01 fill every 0.01 s until the bar is empty, about 100 steps from a full bar. The
	/// shadow bar drains in step with the main bar.
	/// </summary>
	IEnumerator emptyGiftBar(){
		while( giftBar.fillAmount > 0){
			yield return new WaitForSeconds(0.01f);
			giftBar.fillAmount -= 0.01f;
			giftBarShadow.fillAmount -= 0.01f;
		}
	}

	/// <summary>
	/// Plays the gift animation forward from the start and shows the awarded item's sprite on
	/// themeRocket.
	/// </summary>
	void award(string spriteName){
		AudioSystem.PlaySound("award", false);
		giftAnimation["giftAnimation"].time = 0;
		giftAnimation["giftAnimation"].speed = 1;
		giftAnimation.Play("giftAnimation");
		themeRocket.GetComponent<UISprite>().spriteName = spriteName;
	}
	
	/// <summary>
	/// Shows one paper badge per category: coins always, the others only when their points are
	/// above 0. Each badge is held about 1.6 s.
	/// </summary>
	IEnumerator startBadgeCount(){
		// This runs before the first yield, so badgeTotalPanel stays inactive until the end of
		// this coroutine; fastForwardStats called meanwhile takes its branch that stops all
		// coroutines.
		NGUITools.SetActive(badgeTotalPanel, false);
		iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
		badge_title.text = "Coins Collected";
		badge_count.text = "1 x "+PlayerStatistics.getValue("Run_Coins")+"\n"+coinPoints+"pts";
		badge_Icon.spriteName = "coinsBadge";
		badge_Anim.Play("badgeAnimation");
		AudioSystem.PlaySound("paper", 0.5f);
		yield return new WaitForSeconds(0.5f);
		AudioSystem.PlaySound("Drop3", 1f);
		NGUITools.SetActive(badgePanel, true);
		if(closePoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Close Calls";
			badge_count.text = "5 x "+PlayerStatistics.getValue("Run_CloseCalls")+"\n"+closePoints+"pts";
			badge_Icon.spriteName = "closecallBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		if(glidesPoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Glide Time";
			badge_count.text = "3 x "+Mathf.Round(PlayerStatistics.getValue("Run_Glide_Time"))+"\n"+glidesPoints+"pts";
			badge_Icon.spriteName = "glideBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		if(rocketPoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Rocket Jumos";
			badge_count.text = "10 x "+Mathf.Round(PlayerStatistics.getValue("Run_RocketsUsed"))+"\n"+rocketPoints+"pts";
			badge_Icon.spriteName = "rocketBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		if(groupPoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Group Coins Completed";
			badge_count.text = "5 x "+PlayerStatistics.getValue("Run_FireCoinsCompleted")+"\n"+groupPoints+"pts";
			badge_Icon.spriteName = "coinGroupBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		if(collectsPoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Collectibles Picked Up";
			badge_count.text = "2 x "+PlayerStatistics.getValue("Run_CollectiblesCollected")+"\n"+collectsPoints+"pts";
			badge_Icon.spriteName = "collectBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		if(ghostsPoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Ghostings Used";
			badge_count.text = "10 x "+PlayerStatistics.getValue("Run_Chostings")+"\n"+ghostsPoints+"pts";
			badge_Icon.spriteName = "ghostBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		if(friendsPoints>0){
			yield return new WaitForSeconds(1.1f);
			iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
			badge_title.text = "Friends Pulverized";
			badge_count.text = "100 x "+PlayerStatistics.getValue("Run_FriendsPulverized")+"\n"+friendsPoints+"pts";
			
			badge_Icon.spriteName = "facePulvBadge";
			badge_Anim.Play("badgeAnimation");
			AudioSystem.PlaySound("paper", 0.5f);
			yield return new WaitForSeconds(0.5f);
			AudioSystem.PlaySound("Drop3", 1f);
		}
		// After the last badge, the totals panel returns and totalBonus goes onto the gift bar
		// through addPoints.
		yield return new WaitForSeconds(1.1f);
		NGUITools.SetActive(badgePanel, false);
		AudioSystem.PlaySound("paper", 0.5f);
		iTween.PunchScale(badge_Paper, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
		NGUITools.SetActive(badgeTotalPanel, true);			
		StartCoroutine(addPoints(scoreLabel, "Run_Score", string.Empty, 1, true, false));
		// This marks that the bonus is applied. fastForwardStats then returns without applying it
		// again.
		statsCounted = 1;
	}
	
	/// <summary>
	/// With the totals panel active it stops the paper-badge count and the ghost loop, adds
	/// totalBonus to the bar directly and stores it, unless statsCounted shows the bonus is already
	/// on the bar. Otherwise it silences the tally and stops every coroutine of this component,
	/// leaving labels and bar where they were.
	/// </summary>
	public void fastForwardStats(){
		if(badgeTotalPanel.activeSelf == true){
			if(statsCounted == 1){
				return;
			}
			StopCoroutine("startBadgeCount");
			float pointsToAdd = totalBonus*0.0005f;
			giftBar.fillAmount += pointsToAdd;
			giftBarShadow.fillAmount += pointsToAdd;
			PlayerStatistics.updateValue("User_SP", giftBarShadow.fillAmount, false);
			statsCounted = 1;
			StopCoroutine("playRandomAnimation");
		}
		else{
			if(Tallying != null){Tallying.Stop();}
			StopAllCoroutines();
		}
	}

	/// <summary>
	/// Moves the ghost up and down on a fixed 15-second cycle.
	/// </summary>
	IEnumerator playRandomAnimation(){
		yield return new WaitForSeconds(3);
		GhostControler.goUp(halfForce:true);
		yield return new WaitForSeconds(4f);
		GhostControler.goDown();
		yield return new WaitForSeconds(4.5f);
		GhostControler.goUp(halfForce:true);
		yield return new WaitForSeconds(3.5f);
		GhostControler.goDown();

		// Restarts itself by name, so StopCoroutine("playRandomAnimation") in fastForwardStats can
		// still stop the running instance.
		StartCoroutine("playRandomAnimation");
	}
}
