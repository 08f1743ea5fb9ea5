/*
 * Holds static game counters and shows them in an optional draggable debug window and on two UI
 * labels. Coins_Gathered grows on each ghostControler.GhostHitCoin event while the component is
 * enabled. Only MAX_KM_Driven is persisted, through PlayerPrefs.
 */
using UnityEngine;
using System.Xml.Serialization;

using QuavaRix.StatsSystem;



public class Statistics : MonoBehaviour
{
	//--- GUI Stats
	public bool ActiveGUI = false;
	private Rect startRect = new Rect(10, 80, 200, 150);
	private GUIStyle style;
    
	//--- Game Stats (static, hoping that the write timeframes is 2 save operations / execution AND this is the only concurrent running component => overwrite of gui is not a problem)	
	public static int KM_Driven = 0;
	public static int MAX_KM_Driven = 0;
	public static int Coins_Gathered = 0;
   	public static int Coins_Spent = 0;
	public static int Coins_Purchased = 0;
	
	public UILabel coinsLabel;
	public UILabel metersLabel;
	
	// GUI location
	public bool updateColor = true;
	public bool allowDrag = true;

	// Save score to player prefs
	public static void SaveData()
	{
		PlayerPrefs.SetInt("MAX_KM_Driven", MAX_KM_Driven);
	}
	
	public static void LoadData()
	{
		// PlayerPrefs.GetInt returns 0 when nothing was saved under this key.
		MAX_KM_Driven = PlayerPrefs.GetInt("MAX_KM_Driven");
	}
	
	void OnEnable()
	{
		// The handler is removed again in OnDisable, so a disabled component stops counting coins;
		// each enable also reloads the saved maximum.
		ghostControler.GhostHitCoin += coinCollected;
		LoadData();
	}
	
	void OnDisable()
	{
		ghostControler.GhostHitCoin -= coinCollected;
	}

	
	void coinCollected()
	{
		Coins_Gathered++;
	}
	
	void OnGUI()
	{
		if (ActiveGUI)
		{
			// The style is built on first use inside OnGUI because GUI.skin may only be read
			// during GUI calls.
			if (style == null)
				{
					style = new GUIStyle(GUI.skin.label);
					style.normal.textColor = Color.white;
					style.alignment = TextAnchor.MiddleCenter;
					
				}
			
			GUI.color = Color.green;
			// GUI.Window returns the possibly dragged rectangle; storing it keeps the window where
			// the user left it.
			startRect = GUI.Window(2, startRect, DoMyWindow, string.Empty);
		}
	}
	
	void DoMyWindow(int windowID)
	{

		style.normal.textColor = Color.red;
		GUI.skin.label.fontSize = 10;
		GUI.Label(new Rect(6, 1, 200, 100), "STATS:");
		
		style.normal.textColor = Color.white;
		GUI.skin.label.fontSize = 15;
		GUI.Label(new Rect(10, 30-10, 200, 100), "KM_Driven: " + KM_Driven);
		GUI.Label(new Rect(10, 50-10, 200, 100), "MAX_KM_Driven: " + MAX_KM_Driven);
		GUI.Label(new Rect(10, 70-10, 200, 100), "Coins_Gathered: " + Coins_Gathered);
		
		if(allowDrag)
		{
			GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
		}
	}
	
	void FixedUpdate () {
		// Both labels are refreshed on every physics step from the static counters.
		coinsLabel.text = Coins_Gathered.ToString() + " C";
		metersLabel.text = KM_Driven.ToString();
	}
}
