/*
 * Shows a cached Chartboost In-Play ad's icon and name when enabled; otherwise it requests
 * caching, hides Timer and disables itself. click reports the click and, one second later, grants
 * 50 coins, shows a splash and logs the screen.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class CreateInPlay : MonoBehaviour
{
	public GameObject Timer;
	
	public UITexture Icon;
	public UILabel Text;
		
	CBInPlay AD;

	void OnEnable(){
		if(!Chartboost.hasInPlay(CBLocation.Default)){
			NGUITools.SetActive(Timer, false);
			
			Chartboost.cacheInPlay(CBLocation.Default);
			gameObject.SetActive(false);
		}else{
			SetupInPlayAD();
		} 
	}

	private void SetupInPlayAD(){
		AD = Chartboost.getInPlay(CBLocation.Default);
		Icon.mainTexture = AD.appIcon;
		Icon.MakePixelPerfect();
		Text.text = AD.appName;
		
		AD.show();
	}

	public void click(){
		// AD is set only in SetupInPlayAD, so this needs OnEnable to have found a cached ad.
		AD.click();

		StartCoroutine(rewardFromAd());
	}
	
	private IEnumerator rewardFromAd(){
		yield return new WaitForSeconds(1);
		QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Coins", 50f, true);
		NotificationSystem.addSplash("Rewarded", 50, "Coins", "coin");
		
		GoogleAnalytics.LogScreen("offer_inPlay");
	}
}
