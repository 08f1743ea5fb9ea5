/*
 * Drives the in-game store screen. It reads player statistics to show coins, level, item stock,
 * upgrade bars and prices. It turns button taps into coin purchases, real-money purchases,
 * upgrades and video-ad rewards. Each successful coin purchase, upgrade or ad reward writes to the
 * statistics and then calls checkButtonStates, so the labels are rebuilt from the stored values.
 * Real-money purchases add nothing here; the view refreshes when Transactions raises its
 * completion event, which is hooked only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HQSystem : MonoBehaviour {
    

    /// <summary>
    /// Level requirement per store key, filled lazily by setupStoreItemDetails on the first
    /// refresh; checkButtonStatesWithString indexes it with DoubleCoins and NoGas, so both keys
    /// must be present.
    /// </summary>
    private Dictionary<string, VirtualStoreItem> storeItems = new Dictionary<string, VirtualStoreItem>();


	public UILabel userCoins;
	public UILabel userLevel;
	public Animation luckyWheelAnim;
	public GameObject luckyWheelObject;
	public GameObject eggSurprise;
	public eggSurpriseLogic eggSurpScript;
	public UIButton DoubleCoins;
	public UIButton NoGas;

	// virtual currency costs
	public int cost_Hs;
	public UILabel buy_Hs;
	public UILabel amount_Hs;
	public int cost_Ghosting;
	public UILabel buy_Ghosting;
	public UILabel amount_Ghosting;
	
	public UILabel buy_Hearts;
	public UILabel amount_Hearts;
	public int cost_Rockets;
	public UILabel buy_Rockets;
	public UILabel amount_Rockets;
	
	public int cost_Canisters;
	public UILabel buy_Canisters;
	public UILabel amount_Canisters;
	
	public UILabel amount_Eggs;
	public int cost_Eggs;
	
	/// <summary>
	/// Coin price of the next upgrade step, indexed by the current level 0 to 5. Level 6 is the
	/// maximum and never indexes it, so at least six entries are needed; a power at level 2 shows
	/// and charges upgradesCosts[2].
	/// </summary>
	public int[] upgradesCosts;

	public UISprite bar_glide;
	public UISprite iconGlide;
	public UILabel buy_upg_glide;
	
	public UISprite bar_reflexes;
	public UILabel buy_upg_reflexes;
	
	public UISprite bar_rockets;
	public UISprite iconRocket;
	public UILabel buy_upg_rockets;

	public UISprite bar_ghosting;
	public UILabel buy_upg_ghosting;

	public UISprite bar_magnet;
	public UILabel buy_upg_magnet;

	public UISprite bar_nitro;
	public UILabel buy_upg_nitro;

	public UISprite bar_x2;
	public UILabel buy_upg_x2;

	public UISprite bar_armor;
	public UILabel buy_upg_armor;

	public UISprite bar_plane;
	public UILabel buy_upg_plane;

	public UISprite bar_hs;
	public UILabel buy_upg_hs;

	public GameObject Coins_PanelNoAd;
	public UIToggledObjects tab3;

	public UIButton	VideoAdButton;
	public UILabel ADlabel;

    public GameObject storeMainBtns, storeUpgradeBtns;
    public UIToggle CharToggle, upGradesToggle;


    private void OnEnable()
    {
        // Refreshes the whole store whenever a real-money purchase finishes; the sku passed along
        // plays no part in the refresh.
        Transactions.onLiveTransactionComplete += checkButtonStatesWithString;
    }
    private void OnDisable()
    {
        // Unhooks on disable so the static event no longer refreshes a hidden or destroyed store.
        Transactions.onLiveTransactionComplete -= checkButtonStatesWithString;
    }

	void Start () {
		// On this build platform the third tab toggles only Coins_PanelNoAd, replacing whatever
		// objects it was set up with.
		if(AdsSystem.Instance.BuildPlatform == AdsSystem.platform.Samsung){
			tab3.activate.Clear();
			tab3.activate.Add(Coins_PanelNoAd);
		}
	}

    public void updateUserData() {
        float user_level = QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level");
		float user_coins = QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Coins");
		
		// The format adds thousands separators for the current culture and drops decimals, so
		// 12345 shows as 12,345.
		userCoins.text = user_coins.ToString("#,##0");
		userLevel.text = Localization.Get("level")+": "+user_level;
			
	}

    public void checkButtonStates() {
        checkButtonStatesWithString(null);
    }


	/// <summary>
	/// Rebuilds every store label from the statistics: lazy setup, header, level gates, stock
	/// counts, each upgrade bar and price, and the video-ad state. The sku argument only matches
	/// the event signature and is not read.
	/// </summary>
	public void checkButtonStatesWithString(string sku) {
        // load store items and check current user levels
        if (storeItems.Count == 0) { setupStoreItemDetails(); }
		updateUserData();

        float user_level = QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level");
        // An item stays locked while its required level exceeds the player's; at level 2,
        // DoubleCoins (needs 2) is enabled and NoGas (needs 3) stays locked.
        if (storeItems["DoubleCoins"].level > user_level) { deactivate(DoubleCoins); } else { activate(DoubleCoins); }
        if (storeItems["NoGas"].level > user_level) { deactivate(NoGas); } else { activate(NoGas); }

		amount_Ghosting.text = Localization.Get("youhave")+"\n"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Ghostings");
		amount_Hearts.text = Localization.Get("youhave")+"\n"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Hearts");
		amount_Rockets.text = Localization.Get("youhave")+"\n"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Rockets");
		amount_Canisters.text= Localization.Get("youhave")+"\n"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_GasCans");
		amount_Eggs.text= Localization.Get("youhave")+"\n"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Eggs");
		amount_Hs.text= Localization.Get("youhave")+"\n"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Headstarts");

		// upgrade glide
		int level_glide = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Glide_Level");
		// Six steps fill the bar at 0.1666 each, so level 3 gives about 0.5 and level 6 about 1.
		bar_glide.fillAmount = level_glide * 0.1666f;
		if(level_glide==6){
			buy_upg_glide.text = "MAX";
		}else{
			// Below the maximum the label shows the price of moving up from the current level.
			buy_upg_glide.text=upgradesCosts[level_glide].ToString("#,##0");		
		}
		if(level_glide>0){
			// The icon follows the level, and level 0 shows the same sprite as level 1.
			iconGlide.spriteName = "Wing"+level_glide;
		}else{
			iconGlide.spriteName = "Wing1";
		}

		// upgrade reflexes
		int level_ghost_react = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Ghost_Reflexes");
		bar_reflexes.fillAmount = level_ghost_react * 0.1666f;
		if(level_ghost_react==6){
			buy_upg_reflexes.text = "MAX";
		}else{
			buy_upg_reflexes.text=upgradesCosts[level_ghost_react].ToString("#,##0");
		}

		// upgrade rockets
		int level_rock = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Rocket_Level");
		bar_rockets.fillAmount = level_rock * 0.1666f;
		if(level_rock==6){
			buy_upg_rockets.text = "MAX";
		}else{
			buy_upg_rockets.text=upgradesCosts[level_rock].ToString("#,##0");
		}
		if(level_rock>0){
			iconRocket.spriteName = "Rocket"+level_rock;
		}else{
			iconRocket.spriteName = "Rocket1";
		}

		// upgrade ghosting
		int level_ghost_time = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_Ghosting_Level");
		bar_ghosting.fillAmount = level_ghost_time * 0.1666f;
		if(level_ghost_time==6){
			buy_upg_ghosting.text = "MAX";
		}else{
			buy_upg_ghosting.text=upgradesCosts[level_ghost_time].ToString("#,##0");
		}

		// upgrade megnet
		int level_magnet_time = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_Magnet_Level");
		bar_magnet.fillAmount = level_magnet_time * 0.1666f;
		if(level_magnet_time==6){
			buy_upg_magnet.text = "MAX";
		}else{
			buy_upg_magnet.text=upgradesCosts[level_magnet_time].ToString("#,##0");
		}

		// upgrade armor
		int level_armor_time = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_Armor_Level");
		bar_armor.fillAmount = level_armor_time * 0.1666f;
		if(level_armor_time==6){
			buy_upg_armor.text = "MAX";
		}else{
			buy_upg_armor.text=upgradesCosts[level_armor_time].ToString("#,##0");
		}

		// upgrade nitro
		int level_nitro_time = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_Nitro_Level");
		bar_nitro.fillAmount = level_nitro_time * 0.1666f;
		if(level_nitro_time==6){
			buy_upg_nitro.text = "MAX";
		}else{
			buy_upg_nitro.text=upgradesCosts[level_nitro_time].ToString("#,##0");
		}

		// upgrade x2
		int level_x2_time = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_Double_Score_Level");
		bar_x2.fillAmount = level_x2_time * 0.1666f;
		if(level_x2_time==6){
			buy_upg_x2.text = "MAX";
		}else{
			buy_upg_x2.text=upgradesCosts[level_x2_time].ToString("#,##0");
		}

		// upgrade airplanee
		int level_plane_time = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_Airplane_Level");
		bar_plane.fillAmount = level_plane_time * 0.1666f;
		if(level_plane_time==6){
			buy_upg_plane.text = "MAX";
		}else{
			buy_upg_plane.text=upgradesCosts[level_plane_time].ToString("#,##0");
		}

		// The video-ad label and button are only updated off this platform.
		if(AdsSystem.Instance.BuildPlatform != AdsSystem.platform.Samsung){
			if(AdsSystem.isVideoCached()==true){
				ADlabel.text = Localization.Get("videoavail");
			}else{
				ADlabel.text = Localization.Get("novideo");
				print (AdsSystem.isVideoCached());
			}
			// The button accepts taps only while a video is cached, the same check that picks the
			// label text.
			VideoAdButton.collider.enabled = AdsSystem.isVideoCached();
		}

		// upgrade headstart
		int level_HS = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Collectible_HeadStart_Level");
		bar_hs.fillAmount = level_HS * 0.1666f;
		if(level_HS==6){
			buy_upg_hs.text = "MAX";
		}else{
			buy_upg_hs.text=upgradesCosts[level_HS].ToString("#,##0");
		}

	}

	void activate(UIButton button){
		// Both helpers change the first UILocalize under the button, including inactive children,
		// and toggle the collider so a locked button ignores taps; a button with no UILocalize
		// throws here.
		button.GetComponentsInChildren<UILocalize>(true)[0].key = "getit";
		button.collider.enabled = true;
	}

	void deactivate(UIButton button){
		button.GetComponentsInChildren<UILocalize>(true)[0].key = "needlevel";
		button.collider.enabled = false;
	}

    /// <summary>
    /// Store entry holding a price and the player level needed to buy it; defaults are price 0 and
    /// level 1.
    /// </summary>
    private struct VirtualStoreItem
    {
        public int price;
        public int level;
        public VirtualStoreItem(int p = 0, int l=1) {
            price = p;
            level = l;
        }
    }

    private void setupStoreItemDetails()
    {
        // Both entries are bought with real money, so price is -1 and only the level is read by
        // the refresh; the three coin labels below are set once here rather than on every refresh.
        storeItems.Add("DoubleCoins", new VirtualStoreItem(-1, 2));
        storeItems.Add("NoGas", new VirtualStoreItem(-1, 3));
        buy_Ghosting.text = cost_Ghosting.ToString("#,##0");
        buy_Rockets.text = cost_Rockets.ToString("#,##0");
        buy_Canisters.text = cost_Canisters.ToString("#,##0");
    }



    public void doubleCoins() {
        Transactions.LivePurchase("com.obveno.quavarix.doublecoins");
    }

    public void noGas() {
        
        Transactions.LivePurchase("com.obveno.quavarix.nogas");
        
    }

    public void buy_ghosting() {
        GoogleAnalytics.LogPage("Bought Ghostings");
        // VirtualPurchase returns whether the coin cost was paid; only then is stock added and the
        // view refreshed, so a failed purchase leaves the statistics untouched.
        if (Transactions.VirtualPurchase(cost_Ghosting)) {
            QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Ghostings", 1f, true);
			checkButtonStates ();
		}			
	}
	
	public void buy_5hearts(){
		Transactions.LivePurchase("com.obveno.quavarix.5hearts");
		
	}
	
	public void buy_canister(){
		if (Transactions.VirtualPurchase(cost_Canisters)) {
			GoogleAnalytics.LogPage("Bought Gas");
			// One purchase adds six gas cans.
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_GasCans", 6f, true);
			checkButtonStates();
		}
	}
	
	public void buy_luckywheel(){		
	}
	
	public void buy_Egg()
    {
        GoogleAnalytics.LogPage("Bought Eggs");   
        if (Transactions.VirtualPurchase(cost_Eggs)) {
            QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Eggs", 1f, true);
            checkButtonStates();
		}
	}
	
	public void openEgg(){		
		float egg = QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Eggs");
		
		// With eggs in stock the surprise panel gets the count, recounts, and is shown; with none,
		// an ad is shown instead.
		if(egg>0){
			eggSurpScript.eggsToOpen= egg;
			eggSurpScript.recountEggs();
			eggSurprise.SetActive(true);
		}else{

				AdsSystem.showAd();

		}
		
		
	}
	
	public void buy_rockets()
    {
        GoogleAnalytics.LogPage("Bought Rockets");
        if (Transactions.VirtualPurchase(cost_Rockets)) {
			// One purchase adds five rockets.
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Rockets", 5f, true);
			checkButtonStates();
		}
	}
	
	public void buy_headstart(){
		GoogleAnalytics.LogPage("Bought Headstart");
        if (Transactions.VirtualPurchase(cost_Hs)) {
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Headstarts", 1f, true);
			checkButtonStates();
		}
	
	}
	
	/// <summary>
	/// Shared by every upgrade button; power is the statistics key of the level to raise. At level
	/// 6 it only queues a notice, otherwise it charges upgradesCosts[level] and, if paid, adds one
	/// level and refreshes.
	/// </summary>
	void upgradePower(string power){
		int level = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue(power);

		if(level==6){
			NotificationSystem.addNotificationToQueue(1, NotificationSystem.Notification.type.info, Localization.Get("info"), Localization.Get("powermax"), false);	
			return;
		}
        GoogleAnalytics.LogPage("Upgraded "+power);
        if (Transactions.VirtualPurchase(upgradesCosts[level])) {

			// Buying from level 5 reaches the maximum of 6, so that is the moment the
			// maxed-upgrades counter goes up by one.
			if(level==5){
				QuavaRix.StatsSystem.PlayerStatistics.updateValue("Total_Maxed_Upgrades", false, 1f, true);
			}			
			NotificationSystem.addSplash(Localization.Get(power),0,Localization.Get("Upgraded"),"upgrade");
			QuavaRix.StatsSystem.PlayerStatistics.updateValue(power, false, 1f, true);
			checkButtonStates();			
		}
	}



	#region upgrade buttons
	public void upgrade_glide(){
		upgradePower("Glide_Level");
	}
	public void upgrade_reflexes(){
		upgradePower("Ghost_Reflexes");
	}
	public void upgrade_rockets(){
		upgradePower("Rocket_Level");
	}
	public void upgrade_ghosting(){
		upgradePower("Collectible_Ghosting_Level");
	}
	public void upgrade_armor(){
		upgradePower("Collectible_Armor_Level");
	}
	public void upgrade_x2(){
		upgradePower("Collectible_Double_Score_Level");
	}
	public void upgrade_nitro(){
		upgradePower("Collectible_Nitro_Level");
	}
	public void upgrade_magnet(){
		upgradePower("Collectible_Magnet_Level");
	}
	public void upgrade_plane(){
		upgradePower("Collectible_Airplane_Level");
	}
	public void upgrade_headstart(){
		upgradePower("Collectible_HeadStart_Level");
	}
	#endregion upgrade buttons 
	
	#region video callbacks
	/// <summary>
	/// Removes itself before checking the result, so each playVideoAd call pays out at most once; a
	/// completed video adds 300 coins, a video not shown adds nothing.
	/// </summary>
	private void rewardFromAd(bool ad_shown){
        GoogleAnalytics.LogPage("VideoAd Rewards");
        AdsSystem.AdsSystem_VideoComplete -= rewardFromAd;
		if(ad_shown==true){
            QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Coins", 300f, true);
            NotificationSystem.addSplash("Rewarded", 300, "Coins", "coin");             
			checkButtonStates();		
		}
		
	}
	
	public void playVideoAd(){
		// Subscribed once however often it is tapped; rewardFromAd removes it on the callback.
		AdsSystem.AdsSystem_VideoComplete -= rewardFromAd;
		AdsSystem.AdsSystem_VideoComplete += rewardFromAd;
		AdsSystem.showVideoAD();	
	}
	
	#endregion video calls
	#region buy coins

	/// <summary>
	/// Each tier starts a real-money coin purchase; this class adds no coins itself and relies on
	/// the completion event for the refresh.
	/// </summary>
	public void purchaseCoinsTier1(){
		Transactions.LivePurchase("com.obveno.quavarix.tier1");
	}
	
	public void purchaseCoinsTier2(){
		Transactions.LivePurchase("com.obveno.quavarix.tier2");
	}
	
	public void purchaseCoinsTier3(){
		Transactions.LivePurchase("com.obveno.quavarix.tier3");
	}
	
	public void purchaseCoinsTier4(){
		Transactions.LivePurchase("com.obveno.quavarix.tier4");
	}
	
	public void purchaseCoinsTier5(){
		Transactions.LivePurchase("com.obveno.quavarix.tier5");

	}
    public void RestoreTransactions()
    {
        // Asks Unibiller to restore earlier purchases.
        Unibiller.restoreTransactions();
    }
	#endregion buy coins
	/// <summary>
	/// Opens the studio page in the system browser.
	/// </summary>
	public void openBedbug(){
		Application.OpenURL("http://www.studio.example");
	}

	#region storeBtns
	/// <summary>
	/// The panel swap waits 0.01 seconds instead of running inside the tap callback, then selects
	/// the upgrades toggle to match the shown panel.
	/// </summary>
	IEnumerator closeMainBtns(){
		yield return new WaitForSeconds(0.01f);
        NGUITools.SetActive(storeMainBtns, false);
        NGUITools.SetActive(storeUpgradeBtns, true);
        upGradesToggle.value = true;
    }

	/// <summary>
	/// Mirror of closeMainBtns: after the same short wait it shows the main buttons and selects the
	/// character toggle.
	/// </summary>
	IEnumerator openMainBtns(){
		yield return new WaitForSeconds(0.01f);
        NGUITools.SetActive(storeMainBtns, true);
        NGUITools.SetActive(storeUpgradeBtns, false);
        CharToggle.value = true;
    }

    public void goBack(){
		StartCoroutine(openMainBtns());
	}

	public void openUpgrades(){
		StartCoroutine(closeMainBtns());
	}
	#endregion


}
