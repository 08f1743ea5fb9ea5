/*
 * Shows short messages on an info panel in response to ghostControler events: fire-coin hits,
 * completed coin groups, and close calls versus non-close calls. Each handler makes the panel
 * fully visible, writes localized text into both labels, punch-scales the panel, and then uses an
 * iTween value tween that calls hideFireCount to fade the alpha from 1 to 0. Subscriptions are
 * made in OnEnable and removed in OnDisable. A completed group chains through the punch's
 * oncomplete callback into showsuccess, and when the coin-hit fade finishes, the active fire group
 * ID is reset to 0.
 */
using UnityEngine;
using QuavaRix.StatsSystem;



public class HUDChallenge : MonoBehaviour
{
	
	private GameObject thisGameObject;
	
	public UIPanel GUI_InfoPanel;
	public UILabel GUI_InfoText;
	public UILabel GUI_InfoDepth;
	
	
	/// <summary>
	/// Pairing these subscriptions with the removals in OnDisable means a disabled HUD stops
	/// reacting to ghost events.
	/// </summary>
	void OnEnable (){
		
		ghostControler.GhostHitFireCoin+=UpdateFireCoinsSum;
		ghostControler.AllFireCoinsCollected+=AllFireCoinsCollected;
		
		ghostControler.ghostCloseCall+=closeCall;
		ghostControler.notCloseCall+=notCloseCall;
		
		
	}
	
	void OnDisable (){
		
		ghostControler.GhostHitFireCoin-=UpdateFireCoinsSum;
		ghostControler.AllFireCoinsCollected-=AllFireCoinsCollected;
		ghostControler.ghostCloseCall-=closeCall;
		ghostControler.notCloseCall-=notCloseCall;
		
	}
	
	void  Start (){
		// Cached as the tween target, so it is the same object that iTween.Stop clears in
		// UpdateFireCoinsSum.
		thisGameObject = gameObject;
	}
	
	void  UpdateFireCoinsSum ( int[] sums  ){
		
		GUI_InfoPanel.alpha=1;
		
		// Stopping the running tweens restarts the 2.5 s delayed fade on every hit, so the panel
		// stays visible while coins keep arriving.
		iTween.Stop(gameObject); 

		iTween.ValueTo(thisGameObject,iTween.Hash("from",1,"to",0,"time",1,
		                                          "onupdatetarget",gameObject,"onupdate","hideFireCount",
		                                          "oncompletetarget",thisGameObject, "oncomplete", "resetFireCount",
		                                          "easetype", iTween.EaseType.easeOutExpo, "delay",2.5f));
	}
	
	void  AllFireCoinsCollected (){
		
		GUI_InfoText.text = "[ffff00]Star Group collected! \n +100 "+Localization.Get("coins");
		GUI_InfoDepth.text ="Star Group collected! \n +100 "+Localization.Get("coins");
		
		
		// iTween calls showsuccess by name when this 1 s punch completes, so the success text
		// replaces the group message afterwards.
		iTween.PunchScale(GUI_InfoPanel.cachedGameObject,iTween.Hash("x",1,"y",1,"time",1,
		                                                             "oncompletetarget",gameObject, "oncomplete", "showsuccess"));
		
		
		PlayerStatistics.updateValue("Run_FireCoinsCompleted", 1f,true);
		
	}
	
	void showsuccess() 
	{
		triggerStat.fireOnTriggered("Run_ChallengeTrigger");
		
		GUI_InfoText.text = "[00ff36]"+Localization.Get("greatwork");
		GUI_InfoDepth.text = Localization.Get("greatwork");
		
		iTween.PunchScale(GUI_InfoPanel.cachedGameObject,iTween.Hash("x",1,"y",1,"time",1));
		
	}
	
	
	public void  closeCall (){
		
		triggerStat.fireOnTriggered("Run_CloseCalls");
		
		
		GUI_InfoPanel.alpha = 1;
		
		iTween.PunchScale(GUI_InfoPanel.gameObject,new Vector3(0.3f,0.3f,0.3f),0.7f);
		
		
		GUI_InfoText.text = Localization.Get("closecall"); 
		GUI_InfoDepth.text =Localization.Get("closecall");  
		
		// After a 1 s delay, alpha fades from 1 to 0 over 0.3 s. There is no oncomplete here, so
		// the active fire group ID is left unchanged.
		iTween.ValueTo(thisGameObject,iTween.Hash("from",1,"to",0,"time",0.3f,
		                                          "onupdatetarget",thisGameObject,"onupdate","hideFireCount",
		                                          "easetype", iTween.EaseType.easeOutExpo, "delay",1));
		
	}
	
	public void  notCloseCall (){
		
		GUI_InfoPanel.alpha = 1;
		
		iTween.PunchScale(GUI_InfoPanel.gameObject,new Vector3(0.3f,0.3f,0.3f),0.7f);
		
		
		GUI_InfoText.text = Localization.Get("notclosecall"); 
		GUI_InfoDepth.text =Localization.Get("notclosecall");  
		
		iTween.ValueTo(thisGameObject,iTween.Hash("from",1,"to",0,"time",0.3f,
		                                          "onupdatetarget",thisGameObject,"onupdate","hideFireCount",
		                                          "easetype", iTween.EaseType.easeOutExpo, "delay",1));
		
	}
	
	/// <summary>
	/// Receives the tweened value: 1 is fully opaque and 0 is hidden.
	/// </summary>
	void  hideFireCount ( float value  ){
		GUI_InfoPanel.alpha = value;
	}
	
	void  resetFireCount (){
		// Reached only when the coin-hit fade completes.
		ghostControler.activeFireGroupID = 0;
	}
	
	class HUDElement {
		public GameObject go;
		public Vector3 origPos;
		
		public HUDElement ( GameObject go ,   Vector3 pos  ){
			this.go = go; 
			origPos = pos;
		}
	}
}
