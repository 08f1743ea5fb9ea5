/*
 * Runs a character and bike selection screen, and the ghost look of the running character.
 * setupDetails fills dictionaries once with item data, prices, unlock conditions and mesh indices.
 * When either carousel finishes centering, a coroutine swaps the preview model and fills the
 * title, info, condition and price labels from those entries and from player statistics. Clicking
 * the centered item either starts a purchase or selects it: selecting moves the "selected" status
 * in the statistics store and rebuilds the runner's head, body mesh and bike. The ghost methods
 * change shaders, colors, particles, the world texture, speed and the HUD level on the same runner
 * objects, so they need updateCharacter to have set the head material first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class characterSelection : MonoBehaviour
{
	public HQSystem HQAdditionalMethods;
	public HUDControl hudControl;
	public UICenterOnChild CharactersList;
	public UICenterOnChild BikesList;

	private Dictionary<string, GameObject> charLockItems = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> bikesLockItems = new Dictionary<string, GameObject>();

	public Transform CharacterMeshHolder;
	public Transform BikeMeshHolder;
	public Transform collectCondHolder;
	public Transform Runner_Head_Holder;

	public UILabel Char_Title;
	public UILabel Char_Info;
	public UILabel Char_Price;

	public UILabel Char_Condition;
	public UILabel Char_Condition2;

	public UISprite Char_Coin_Icon;


	public UILabel Bike_Title;
	public UILabel Bike_Info;
	public UILabel Bike_Price;

	public UILabel Bike_Condition;
	public UILabel Bike_Condition2;


	public GameObject bikeCondGo1;
	public GameObject bikeCondGo2;

	public UISprite Bike_Coin_Icon;

	/// <summary>
	/// Keyed by the same strings as the carousel children's names. For example, "c3" is read as the
	/// statistics Character_c3 and Unlocked_c3, and it also forms the resource paths for preview
	/// models, collect icons, heads and textures.
	/// </summary>
	private Dictionary<string,selectItemDetails> Characters = new Dictionary<string, selectItemDetails>();
	private Dictionary<string,selectItemDetails> Bikes = new Dictionary<string, selectItemDetails>();

	public Character currentChar;

	public GameObject CharacterBody;

	/// <summary>
	/// Indexed through MeshesIDs with character keys, which map to 0 through 9, so the array needs
	/// at least ten entries.
	/// </summary>
	public Mesh[] characters;

	public Bike currentBike;

	public GameObject BikeBody;
	/// <summary>
	/// Indexed through MeshesIDs with bike keys, which reach 14, so the array needs at least
	/// fifteen entries. Several keys share one mesh and differ only by the texture updateBike
	/// loads.
	/// </summary>
	public Mesh[] bikes;

	public Material worldMat;
	public ParticleSystem selectionEffect;
	public ParticleSystem bikeSelectionEffect;

	/// <summary>
	/// One map serves both kinds, and the "c" or "b" prefix keeps the keys apart. The value indexes
	/// characters for "c" keys and bikes for "b" keys.
	/// </summary>
	private Dictionary<string,int> MeshesIDs = new Dictionary<string, int>();

	public ghostControler ghostControler;

	/// <summary>
	/// Update watches Ghosted, and isGhost holds the last value it saw, so GoGhost runs once per
	/// change from false to true.
	/// </summary>
	public bool Ghosted;
	private bool isGhost;

	public Shader defaultShader;
	public Shader GhostShader;
	public Renderer Rocket;

	/// <summary>
	/// The current head's material instance, set by updateCharacter. Every ghost method tints it,
	/// so updateCharacter must run before any of them.
	/// </summary>
	private Material activeHeadMaterial;
	public ParticleSystem GhostParticle;
	public GameObject ParticleEffect;
	public GameObject MagnetParticleEffect;
	
	/// <summary>
	/// The one ghost particle effect instance currently shown; GoGhostSimple and unGhost destroy it
	/// before replacing or ending it.
	/// </summary>
	private GameObject createObj;

	/// <summary>
	/// Fetched from the ghostControler object in Start; updateBike swaps its clip and plays it.
	/// </summary>
	private AudioSource ghostBikeAudioSource;

	/// <summary>
	/// conditions[i] names a statistic and conditionsValues[i] is its minimum. The click handlers
	/// check every pair; the display code shows progress only for index 1 and, for bikes, the level
	/// from index 0. extraData becomes ghostControler.animType, and special becomes specialBike. An
	/// itemLive of 1 marks an item priced and bought through the store id itemSku instead of coins.
	/// </summary>
	public struct selectItemDetails {
		public int id;
		public string title;
		public string locText;
		public string[] conditions;
		public int[] conditionsValues;
		public int itemLive;
		public string itemSku;
		public int price;
		public int extraData;
		public int special;
		
		/// <summary>
		/// The defaults give no conditions (null arrays skip the checks and the progress text), an
		/// extra of -1, and special and itemLive of 0, which means a plain coin item.
		/// </summary>
		public selectItemDetails (int id, string title, int price, string locText = "", string[] statCond = null, int[] statCondValues = null, int extra = -1, int special = 0, int itemLive = 0, string itemSku = "") {
			this.id = id;
			this.title = title;
			this.itemLive = itemLive;
			this.itemSku = itemSku;
			this.price = price;
			this.locText = locText;
			this.conditions = statCond;
			this.conditionsValues = statCondValues;
			this.extraData = extra;
			this.special = special;
		}
	}

	/// <summary>
	/// Uses Add, so a second call throws on the first duplicate key; Start calls it once before
	/// anything reads these maps. Any name a carousel child can have must appear both in Characters
	/// or Bikes and in MeshesIDs, or the lookups throw KeyNotFoundException.
	/// </summary>
	private void setupDetails(){
		Characters.Add("c1", new selectItemDetails(1, "Ghost", 1000, "ghostinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,0}));
		Characters.Add("c2", new selectItemDetails(2, "Kitty", 1000, "kittyinfo", new string[]{"User_Level", "Total_KittyCollects"}, new int[]{0,0}));
		Characters.Add("c3", new selectItemDetails(3, "Veil", 5000, "veilinfo", new string[]{"User_Level", "Total_VeilCollects"}, new int[]{0,2}));
		Characters.Add("c4", new selectItemDetails(4, "Shadow", 10000, "shadowinfo", new string[]{"User_Level", "Total_ShadowCollects"}, new int[]{0,4}));
		Characters.Add("c5", new selectItemDetails(5, "Woof", 20000, "woofinfo", new string[]{"User_Level", "Total_WoofCollects"}, new int[]{0,8}));
		Characters.Add("c6", new selectItemDetails(6, "Voodoo", 40000, "voodooinfo", new string[]{"User_Level", "Total_VoodooCollects"}, new int[]{0,16}));
		Characters.Add("c7", new selectItemDetails(7, "Bullet", 80000, "bulletinfo", new string[]{"User_Level", "Total_BulletCollects"}, new int[]{0,32}));
		Characters.Add("c8", new selectItemDetails(8, "Cutlass", 120000, "cutlassinfo", new string[]{"User_Level", "Total_CutlassCollects"}, new int[]{0,64}));
		Characters.Add("c9", new selectItemDetails(9, "Wheels", 5000, "wheelsinfo", new string[]{"User_Level", "Total_WheelsCollects"}, new int[]{0,10}));
		Characters.Add("c10", new selectItemDetails(10, "SquidBoy", 5000, "squidinfo", new string[]{"User_Level", "Total_SquidCollects"}, new int[]{0,0}));

		Bikes.Add("b1", new selectItemDetails(1, "Ghostmobile", 1000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,0}, 0));
		Bikes.Add("b11", new selectItemDetails(11, "The Queen", 2000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,2}, 0));
		Bikes.Add("b12", new selectItemDetails(12, "Navy Blue", 4000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,4}, 0));
		// A store item: the {1,0} condition requires User_Level of at least 1, special is 1, and
		// itemLive 1 makes the price come from the store id and the click start a live purchase.
		Bikes.Add("b13", new selectItemDetails(13, "Kitty Cat", 1000, "kittycatinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 0, 1, 1, "com.obveno.quavarix.kittycat"));

		Bikes.Add("b2", new selectItemDetails(2, "Sporty", 10000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,6}, 0));
		Bikes.Add("b21", new selectItemDetails(21, "Polly", 10000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,10}, 0));
		Bikes.Add("b22", new selectItemDetails(22, "Dark Knight", 1000, "darkknightinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 0, 2, 1, "com.obveno.quavarix.darkknight"));

		Bikes.Add("b3", new selectItemDetails(3, "Fire Hazard", 20000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,13}, 0));
		Bikes.Add("b31", new selectItemDetails(31, "Miami Vice", 20000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,15}, 0));
		Bikes.Add("b32", new selectItemDetails(32, "Harley Brown", 20000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,18}, 0));
		Bikes.Add("b33", new selectItemDetails(33, "Hell Wheels", 1000, "hellwheelsinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 0, 3, 1, "com.obveno.quavarix.hellwheels"));

		Bikes.Add("b4", new selectItemDetails(4, "Here kitty", 40000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,23}, 0));
		Bikes.Add("b41", new selectItemDetails(41, "Max Awesome", 40000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,25}, 0));
		Bikes.Add("b42", new selectItemDetails(42, "Speed Ticket", 40000, "speedticketinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 0, 4, 1, "com.obveno.quavarix.speedticket"));

		// extra 3 is neither 1 nor 2, so updateBike gives these bikes the motoride clip.
		Bikes.Add("b5", new selectItemDetails(5, "A Quad", 80000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,33}, 3));
		Bikes.Add("b51", new selectItemDetails(51, "Bubbles", 80000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,35}, 3));
		Bikes.Add("b52", new selectItemDetails(52, "Oran G", 80000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,38}, 3));
		Bikes.Add("b53", new selectItemDetails(53, "S Triad", 1000, "striadinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 3, 5, 1, "com.obveno.quavarix.striad"));

		// extra 2 selects the BikeIdle2 clip in updateBike.
		Bikes.Add("b6", new selectItemDetails(6, "PowerWheel", 500, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,0}, 2));
		Bikes.Add("b61", new selectItemDetails(61, "OnFire", 10000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,6}, 2));
		Bikes.Add("b62", new selectItemDetails(62, "RunnerBurner", 10000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,7}, 2));
		Bikes.Add("b63", new selectItemDetails(63, "Bee", 10000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,8}, 2));
		
		// extra 1 selects the skateboard clip in updateBike, and special 1 makes these bikes show
		// bikeCondGo1.
		Bikes.Add("b7", new selectItemDetails(7, "Red Alien", 120000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,10}, 1));
		Bikes.Add("b71", new selectItemDetails(71, "Purple Splash", 120000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,10}, 1));
		Bikes.Add("b72", new selectItemDetails(72, "Yellow Dragon", 120000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,10}, 1));
		Bikes.Add("b73", new selectItemDetails(73, "Blue Foot", 120000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,10}, 1));
		Bikes.Add("b74", new selectItemDetails(74, "Green Tree", 120000, "vespainfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{0,10}, 1));
		Bikes.Add("b75", new selectItemDetails(75, "Bedbug", 120000, "bedbuginfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 1, 6, 1, "com.obveno.quavarix.bedbug"));

		Bikes.Add("b8", new selectItemDetails(8, "B.A.D.G.E.R.", 1000, "badgerinfo", new string[]{"User_Level", "Total_GhostCollects"}, new int[]{1,0}, 4, 7, 1, "com.obveno.quavarix.badger"));

		// Characters map one to one: c1 through c10 become indices 0 through 9.
		MeshesIDs.Add("c1",0);
		MeshesIDs.Add("c2",1);
		MeshesIDs.Add("c3",2);
		MeshesIDs.Add("c4",3);
		MeshesIDs.Add("c5",4);
		MeshesIDs.Add("c6",5);
		MeshesIDs.Add("c7",6);
		MeshesIDs.Add("c8",7);
		MeshesIDs.Add("c9",8);
		MeshesIDs.Add("c10",9);

		// b1, b11 and b12 all use bikes[0] and differ only by the textures/b1, textures/b11 and
		// textures/b12 images.
		MeshesIDs.Add("b1",0);
		MeshesIDs.Add("b11",0);
		MeshesIDs.Add("b12",0);
		MeshesIDs.Add("b13",13);

		MeshesIDs.Add("b2",1);
		MeshesIDs.Add("b21",1);
		MeshesIDs.Add("b22",12);

		MeshesIDs.Add("b3",2);
		MeshesIDs.Add("b31",2);
		MeshesIDs.Add("b32",2);
		MeshesIDs.Add("b33",11);

		MeshesIDs.Add("b4",3);
		MeshesIDs.Add("b41",3);
		MeshesIDs.Add("b42",7);

		MeshesIDs.Add("b5",4);
		MeshesIDs.Add("b51",4);
		MeshesIDs.Add("b52",4);
		MeshesIDs.Add("b53",10);

		MeshesIDs.Add("b6",5);
		MeshesIDs.Add("b61",5);
		MeshesIDs.Add("b62",5);
		MeshesIDs.Add("b63",5);

		MeshesIDs.Add("b7",6);
		MeshesIDs.Add("b71",6);
		MeshesIDs.Add("b72",6);
		MeshesIDs.Add("b73",9);
		MeshesIDs.Add("b74",6);

		MeshesIDs.Add("b75",8);

		MeshesIDs.Add("b8", 14);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable stops a disabled screen from reacting to
	/// centering, and keeps re-enabling from adding a second handler.
	/// </summary>
	void OnEnable(){
		CharactersList.onFinished+= onCenterStartCharRoutine;
		BikesList.onFinished+= onCenterStartBikeRoutine;
	}

	void OnDisable (){
		CharactersList.onFinished-= onCenterStartCharRoutine;
		BikesList.onFinished-= onCenterStartBikeRoutine;
	}

	#region Character selection
	private void onCenterStartCharRoutine(){
		StartCoroutine(onCenterCharacter());
	}

	/// <summary>
	/// Captures the centered name at the start, so a new centering during the waits starts another
	/// run with its own id. The steps are: shrink the old model, wait, destroy it, add the new one
	/// at scale zero, then grow it.
	/// </summary>
	IEnumerator onCenterCharacter(){
		string id = CharactersList.centeredObject.name;
		if(CharacterMeshHolder.childCount>0){
			iTween.ScaleTo(CharacterMeshHolder.GetChild(0).gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "z",0.01f, "time", 0.2f));
		}
		// Waits for the 0.2 s shrink to finish before the old model is destroyed.
		yield return new WaitForSeconds(0.2f);
		// Status 2 shows "selected", 1 shows "select", and any other value shows the coin price.
		int state = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Character_"+id);
		if(CharacterMeshHolder.childCount>0){
			Destroy(CharacterMeshHolder.GetChild(0).gameObject);
		}
		GameObject GO = Instantiate(Resources.Load("selection/characters/" + id, typeof(GameObject))) as GameObject;
		GO.transform.parent = CharacterMeshHolder;
		GO.transform.localPosition=Vector3.zero;
		GO.transform.localScale = Vector3.zero;
		// Destroy takes effect at the end of the frame, so after this wait the old model is gone
		// and GetChild(0) below is the new one.
		yield return new WaitForSeconds(0.05f);

		// Only an Unlocked value of exactly 1 adds the coin sound and 20 particles.
		if(QuavaRix.StatsSystem.PlayerStatistics.getValue("Unlocked_"+id) == 1.0f){
			AudioSystem.PlaySound("woosh5",false,0);
			AudioSystem.PlaySound("lootcoin2",false,0);
			selectionEffect.Emit(20);
		} else {
			AudioSystem.PlaySound("woosh5",false,0);
		}
		// Grows from zero to 300 over 0.8 s, overshooting through the elastic ease.
		iTween.ScaleTo(CharacterMeshHolder.GetChild(0).gameObject, iTween.Hash("x", 300.0f, "y", 300.0f, "z",300.0f, "time", 0.8f,"easeType", iTween.EaseType.easeOutElastic));

		Char_Title.text = Characters[id].title;
		Char_Info.text = Localization.Get(Characters[id].locText);
		if(Characters[id].conditions!=null){
			// For example, Veil needs 2 collects; with 1, dif is 1 and the label shows "1/2". With
			// 5, dif is -3 and the label is capped at "2/2".
			int dif = Characters[id].conditionsValues [1] - (int)QuavaRix.StatsSystem.PlayerStatistics.getValue(Characters[id].conditions [1]);
			if(dif>0){
				Char_Condition2.text = QuavaRix.StatsSystem.PlayerStatistics.getValue(Characters[id].conditions [1]) + "/" + Characters[id].conditionsValues [1];
			} else {
				Char_Condition2.text = Characters[id].conditionsValues [1] + "/" + Characters[id].conditionsValues [1];
			}

			// Removes every previous collect icon before adding the one loaded from
			// selection/charcollects/<id>.
			int childs = collectCondHolder.childCount;
			for (int i = childs - 1; i >= 0; i--){
				Destroy(collectCondHolder.GetChild(i).gameObject);
			}

			GameObject obj = (GameObject)Instantiate(Resources.Load("selection/charcollects/"+id, typeof(GameObject)));
			obj.transform.parent = collectCondHolder;
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localScale = new Vector3(4.7f,4.7f,4.7f);

		} else {
			Char_Condition.text = string.Empty;
		}

		if(state == 2){
			Char_Price.text = Localization.Get("selected");
			NGUITools.SetActive(Char_Coin_Icon.gameObject, false);
		} else if(state == 1){
			Char_Price.text = Localization.Get("select");
			NGUITools.SetActive(Char_Coin_Icon.gameObject, false);
		} else if(Characters[id].price > -1){
			Char_Price.text = Characters[id].price.ToString("#,##0");
			NGUITools.SetActive(Char_Coin_Icon.gameObject, true);
		}

	}

	/// <summary>
	/// Acts on the centered character's status: 2 warns that it is already selected, 1 selects it,
	/// and 0 checks the conditions and tries a coin purchase.
	/// </summary>
	public void clickCenteredCharacter(){
		string charId = CharactersList.centeredObject.name;
		int ch_status = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Character_"+charId);

		if(ch_status == 2){
			NotificationSystem.addNotificationToQueue(6, NotificationSystem.Notification.type.warning, Localization.Get("warning"), Localization.Get("alreadysel"));
		}
		else if(ch_status == 1){
			// Demotes the previous selection to 1 by rebuilding its key. If User_Cur_Char is 4,
			// Character_c4 is set back to 1, so only the new character holds 2.
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("Character_c"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Cur_Char"),false, 1.0f, false);
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("Character_"+charId, false, 2.0f, false);
			// Stores the numeric id, which updateCharacter turns back into the key "c" plus that
			// id.
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Cur_Char", false, Characters[charId].id, false);
			CharactersList.CenterOn(CharactersList.centeredObject.transform);
			Char_Price.text = Localization.Get("selected");
			updateCharacter();
		}
		else if(ch_status == 0){

			if(Characters[charId].conditions!=null){
				// pass drops to 0 if any statistic is below its minimum, and all pairs are
				// checked. For example, Shadow needs Total_ShadowCollects of at least 4, so a
				// value of 3 shows the "norequire" warning and returns before any coins are spent.
				int conditionIndex = 0;
				int pass = 1;
				foreach (string cond in Characters[charId].conditions) {
					if(QuavaRix.StatsSystem.PlayerStatistics.getValue(cond) < Characters[charId].conditionsValues[conditionIndex]){
						pass = 0;
					}
					conditionIndex++;
				}
				if(pass==0){
					NotificationSystem.addNotificationToQueue(9, NotificationSystem.Notification.type.warning, Localization.Get("warning"), Localization.Get("norequire"));
					return;
				}
			}

			// On a successful coin purchase the status becomes 1 (owned), not 2, so a second click
			// is needed to select the item.
			if(Transactions.VirtualPurchase(Characters[charId].price)){

				CharactersList.CenterOn(CharactersList.centeredObject.transform);
				QuavaRix.StatsSystem.PlayerStatistics.updateValue("Character_"+charId, false, 1.0f);
				Char_Price.text = Localization.Get("select");
				HQAdditionalMethods.updateUserData();

			} else {
				NotificationSystem.addNotificationToQueue(7, NotificationSystem.Notification.type.warning, Localization.Get("warning"), Localization.Get("nocoins"));
			}
		}
	}
	#endregion

	#region Bike Selection
	private void onCenterStartBikeRoutine(){
		StartCoroutine(onCenterBike());
	}

	/// <summary>
	/// Works like onCenterCharacter, but with a 272 scale, the special-bike panel, the level
	/// requirement and store prices.
	/// </summary>
	IEnumerator onCenterBike(){
		string id = BikesList.centeredObject.name;
		if(BikeMeshHolder.childCount>0){
			iTween.ScaleTo(BikeMeshHolder.GetChild(0).gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "z",0.01f, "time", 0.2f));
		}
		yield return new WaitForSeconds(0.2f);
		int state = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Bike_"+id);
		if(BikeMeshHolder.childCount>0){
			Destroy(BikeMeshHolder.GetChild(0).gameObject);
		}
		GameObject GO = Instantiate(Resources.Load("selection/bikes/" + id, typeof(GameObject))) as GameObject;
		GO.transform.parent = BikeMeshHolder;
		GO.transform.localPosition=Vector3.zero;
		GO.transform.localScale = Vector3.zero;
		yield return new WaitForSeconds(0.05f);

		// Any special bike also gets the unlock sound and particles, whatever its Unlocked value.
		if(QuavaRix.StatsSystem.PlayerStatistics.getValue("Unlocked_"+id) == 1.0f || Bikes[id].special>0){
			AudioSystem.PlaySound("woosh5",false,0);
			AudioSystem.PlaySound("lootcoin2",false,0);
			bikeSelectionEffect.Emit(20);
		} else {
			AudioSystem.PlaySound("woosh5",false,0);
		}
		iTween.ScaleTo(BikeMeshHolder.GetChild(0).gameObject, iTween.Hash("x", 272.0f, "y", 272.0f, "z",272.0f, "time", 0.8f,"easeType", iTween.EaseType.easeOutElastic));

		// Special bikes show bikeCondGo1; all others show bikeCondGo2.
		if (Bikes[id].special>0) {
			bikeCondGo1.SetActive(true);
			bikeCondGo2.SetActive(false);
		} else {
			bikeCondGo1.SetActive(false);
			bikeCondGo2.SetActive(true);
		}

		Bike_Title.text = Bikes[id].title;
		Bike_Info.text = Localization.Get(Bikes[id].locText);
		if(Bikes[id].conditions!=null){
			// Shows the level requirement from index 0 as "Lvl n", and casts the progress
			// statistic to int before showing it.
			Bike_Condition.text = "Lvl "+ Bikes[id].conditionsValues[0];
			int dif = Bikes[id].conditionsValues [1] - (int)QuavaRix.StatsSystem.PlayerStatistics.getValue(Bikes[id].conditions [1]);
			if(dif>0){
				Bike_Condition2.text = ((int)QuavaRix.StatsSystem.PlayerStatistics.getValue(Bikes[id].conditions [1])) + "/" + Bikes[id].conditionsValues [1];
			} else {
				Bike_Condition2.text = Bikes[id].conditionsValues [1] + "/" + Bikes[id].conditionsValues [1];
			}
		} else {
			Bike_Condition.text = string.Empty;
		}

		if(state == 2){
			Bike_Price.text = Localization.Get("selected");
			NGUITools.SetActive(Bike_Coin_Icon.gameObject, false);
		} else if(state == 1){
			Bike_Price.text = Localization.Get("select");
			NGUITools.SetActive(Bike_Coin_Icon.gameObject, false);
		} else if(Bikes[id].itemLive == 1){
			print(Bikes[id].itemSku);
			print(Unibiller.GetPurchasableItemById(Bikes[id].itemSku));
			Bike_Price.text = Unibiller.GetPurchasableItemById(Bikes[id].itemSku).localizedPriceString;
		} else if(Bikes[id].price > -1){
			Bike_Price.text = Bikes[id].price.ToString("#,##0");
			NGUITools.SetActive(Bike_Coin_Icon.gameObject, true);
		}
	}

	/// <summary>
	/// Follows the same status rules as clickCenteredCharacter; store items only start a live
	/// purchase here.
	/// </summary>
	public void clickCenteredBike(){
		string bikeId = BikesList.centeredObject.name;
		int ch_status = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Bike_"+bikeId);

		if(ch_status == 2){
			NotificationSystem.addNotificationToQueue(6, NotificationSystem.Notification.type.warning, Localization.Get("warning"), Localization.Get("alreadysel"));
		}
		else if(ch_status == 1){
			// Rebuilds the previous bike's key from User_Cur_Bike, such as Bike_b21 for 21, and
			// demotes it to 1.
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("Bike_b"+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Cur_Bike"),false, 1.0f, false);
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("Bike_"+bikeId, false, 2.0f, false);
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Cur_Bike", false, Bikes[bikeId].id, false);
			BikesList.CenterOn(BikesList.centeredObject.transform);
			// Passes the new bike's special value to ghostControler before calling
			// resetCrashCollider; updateBike sets the same value again.
			this.ghostControler.specialBike = Bikes[bikeId].special;
			this.ghostControler.resetCrashCollider();
			Bike_Price.text = Localization.Get("selected");
			updateBike();
		}
		else if(ch_status == 0){

			if(Bikes[bikeId].conditions!=null){
				int conditionIndex = 0;
				int pass = 1;
				foreach (string cond in Bikes[bikeId].conditions) {
					if(QuavaRix.StatsSystem.PlayerStatistics.getValue(cond) < Bikes[bikeId].conditionsValues[conditionIndex]){
						pass = 0;
					}
					conditionIndex++;
				}
				if(pass==0){
					NotificationSystem.addNotificationToQueue(9, NotificationSystem.Notification.type.warning, Localization.Get("warning"), Localization.Get("norequire"));
						return;
				}
			}

			// itemLive 0 spends coins. itemLive 1 only hands the store id to LivePurchase and
			// leaves the status unchanged here. Any other value does nothing.
			if(Bikes[bikeId].itemLive == 0){
				if(Transactions.VirtualPurchase(Bikes[bikeId].price)){

					BikesList.CenterOn(BikesList.centeredObject.transform);
					QuavaRix.StatsSystem.PlayerStatistics.updateValue("Bike_"+bikeId, false, 1.0f);
					Bike_Price.text = Localization.Get("select");
					HQAdditionalMethods.updateUserData();
					
				} else {
					NotificationSystem.addNotificationToQueue(8, NotificationSystem.Notification.type.warning, Localization.Get("warning"), Localization.Get("nocoins"));
				}
			} else {
				if(Bikes[bikeId].itemLive == 1){
					Transactions.LivePurchase(Bikes[bikeId].itemSku);
				}
			}


		}
	}
	#endregion

	#region Ghost
	/// <summary>
	/// Enters ghost mode: is_Ghost 1, coinsNum 2, and the HUD shows double the level, so level 5
	/// shows 10. Speed and visuals change as well.
	/// </summary>
	public void GoGhost(){
		this.ghostControler.is_Ghost = 1;
		this.ghostControler.coinsNum = 2;
		// Speed is saved only when positive and not during nitro or a flight, so unGhost restores
		// the last positive speed before them rather than 0 or 30.
		if(WorldMovement.Speed>0 && this.ghostControler.is_nitroing == 0 && this.ghostControler.is_Airplane == 0){
			this.ghostControler.tempSpeed = WorldMovement.Speed;
		}
		print("TempSpeed "+this.ghostControler.tempSpeed);
		hudControl.openGhostBonuses();
		hudControl.setLevel(QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level")*2);
		UnfreezeTime.Now();
		// Below StartSpeed nothing changes; otherwise speed drops by 5, for example from 30 to 25,
		// and further speed-up is blocked until unGhost.
		if(WorldMovement.Speed<WorldMovement.StartSpeed) {
		} else { 
			WorldMovement.Speed -= 5.0f;
			WorldMovement.DoNotSpeedUp = true;
		}
		AudioSystem.PlaySound("warpWhoosh2",1.0f,false,0);
		// The same light blue tint and GhostShader go onto the body, bike, head material and
		// rocket.
		Color ghostColor = new Color(0.2f,0.6f,1,1);
		CharacterBody.renderer.material.shader = GhostShader;
		CharacterBody.renderer.material.color = ghostColor;
		BikeBody.renderer.material.shader = GhostShader;
		BikeBody.renderer.material.color = ghostColor;
		activeHeadMaterial.shader = GhostShader;
		activeHeadMaterial.color = ghostColor;
		Rocket.material.shader = GhostShader;
		Rocket.material.color = ghostColor;
		
		// The new effect sits under GhostParticle and is kept in createObj so later calls can
		// destroy it.
		createObj = (GameObject) Instantiate(ParticleEffect);
		NcEffectBehaviour.PreloadTexture(createObj);
		createObj.transform.parent = GhostParticle.transform;
		createObj.transform.localPosition = Vector3.zero;
		// worldMat is a material asset, so swapping its texture changes every renderer that uses
		// it.
		Texture2D mainTexture = Resources.Load("textures/Objects_set1NoGrudgeBW", typeof(Texture2D)) as Texture2D;
		worldMat.mainTexture = mainTexture;
	}

	public void goGhostCollectEnd(){
		StartCoroutine (goGhostEnd());
	}

	/// <summary>
	/// Turns collisions off, shows the ghost look for 2 s, restores the normal look, then after 0.5
	/// s calls turnCollisionsOn with 3.0. unGhost sets speed to the tempSpeed GoGhost last stored,
	/// because GoGhostSimple stores none.
	/// </summary>
	IEnumerator goGhostEnd(){
		this.ghostControler.turnCollisionsOff();
		GoGhostSimple();
		yield return new WaitForSeconds(2.0f);
		unGhost();
		yield return new WaitForSeconds(0.5f);
		this.ghostControler.turnCollisionsOn(3.0f);
	}

	/// <summary>
	/// Changes only looks and sound: is_Ghost, coinsNum, speed and the HUD stay as they are.
	/// </summary>
	public void GoGhostSimple(){
		AudioSystem.PlaySound("warpWhoosh2",1.0f,false,0);
		Color ghostColor = new Color(0.2f,0.6f,1,1);
		CharacterBody.renderer.material.shader = GhostShader;
		CharacterBody.renderer.material.color = ghostColor;
		BikeBody.renderer.material.shader = GhostShader;
		BikeBody.renderer.material.color = ghostColor;
		activeHeadMaterial.shader = GhostShader;
		activeHeadMaterial.color = ghostColor;
		Rocket.material.shader = GhostShader;
		Rocket.material.color = ghostColor;
		
		// A ghost's effect still shown goes, so that unGhost has only this one to destroy.
		Destroy(createObj);
		createObj = (GameObject) Instantiate(ParticleEffect);
		NcEffectBehaviour.PreloadTexture(createObj);
		createObj.transform.parent = GhostParticle.transform;
		createObj.transform.localPosition = Vector3.zero;
		Texture2D mainTexture = Resources.Load("textures/Objects_set1NoGrudgeBW", typeof(Texture2D)) as Texture2D;
		worldMat.mainTexture = mainTexture;
	}

	/// <summary>
	/// Reverses GoGhost: restores the stored speed, allows speed-up again, shows the real level,
	/// and closes the ghost bonuses. It then restores shaders, a light grey color, the normal world
	/// texture, and plays one GhostParticle burst.
	/// </summary>
	public void unGhost(){
		this.ghostControler.is_Ghost = 0;
		this.ghostControler.coinsNum = 1;
		print("TempSpeed "+this.ghostControler.tempSpeed);
		WorldMovement.Speed = this.ghostControler.tempSpeed;
        WorldMovement.DoNotSpeedUp = false;
		hudControl.setLevel(QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level"));
		hudControl.closeGhostBonuses();
		AudioSystem.PlaySound("warpWhoosh2",1.0f,false,0);
		// Color32 converts to Color, so 220 becomes about 0.86 on each channel.
		Color normalColor = new Color32(220,220,220,255);
		Destroy(createObj);
		CharacterBody.renderer.material.shader = defaultShader;
		Rocket.material.shader = defaultShader;
		activeHeadMaterial.shader = defaultShader;
		BikeBody.renderer.material.shader = defaultShader;
		CharacterBody.renderer.material.color = normalColor;
		activeHeadMaterial.color = normalColor;
		Rocket.material.color = normalColor;
		BikeBody.renderer.material.color = normalColor;
		GhostParticle.startColor = normalColor;
		GhostParticle.Play();
		Texture2D mainTexture = Resources.Load("textures/Objects_set1TextureNoGrudge", typeof(Texture2D)) as Texture2D;
		worldMat.mainTexture = mainTexture;
	}


	/// <summary>
	/// Reacts only when Ghosted becomes true. Setting it back to false just updates isGhost and
	/// does not call unGhost.
	/// </summary>
	private void Update(){
		if(Ghosted!=isGhost){
			isGhost = Ghosted;
			if(isGhost) GoGhost();
		}
	}
	#endregion

	private void updateCharacter(){
		// getValue returns a float, whose text for a whole number has no decimals, so 3 gives
		// "c3".
		string id = "c" + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Cur_Char");
		
		if(Runner_Head_Holder.childCount>0){
			Destroy(Runner_Head_Holder.GetChild(0).gameObject);
		}
		
		GameObject GO = Instantiate(Resources.Load("heads/" + id, typeof(GameObject))) as GameObject;
		GO.transform.parent = Runner_Head_Holder.transform;
		GO.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		GO.transform.localPosition=Vector3.zero;
		GO.transform.localEulerAngles=Vector3.zero;

		// renderer.material gives this head its own material instance, so the ghost tints leave
		// the prefab's material untouched.
		activeHeadMaterial = GO.renderer.material;

		SkinnedMeshRenderer smr = CharacterBody.GetComponent<SkinnedMeshRenderer>();
		Texture2D charTexture = Resources.Load("textures/" + id, typeof(Texture2D)) as Texture2D;
		smr.sharedMesh = characters[MeshesIDs[id]];
		// Changes the shared material, so the texture changes on every renderer that uses that
		// material.
		smr.sharedMaterial.mainTexture = charTexture;
	}

	private void updateBike(){
		string id = "b" + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Cur_Bike"); 
		MeshFilter bikemesh = BikeBody.GetComponent<MeshFilter>();
		MeshRenderer bikemat = BikeBody.GetComponent<MeshRenderer>();
		Texture2D biketex = Resources.Load("textures/" + id, typeof(Texture2D)) as Texture2D;
		this.ghostControler.specialBike = Bikes[id].special;
		bikemesh.mesh = bikes[MeshesIDs[id]];
		bikemat.sharedMaterial.mainTexture = biketex;

		// animType comes from extraData and picks the clip: 1 is skateboard, 2 is BikeIdle2, and
		// any other value is motoride. The clip starts playing at once.
		this.ghostControler.animType = Bikes[id].extraData;

		if (this.ghostControler.animType==1){
			ghostBikeAudioSource.clip = Resources.Load("SoundFx/skateboard", typeof(AudioClip)) as AudioClip;
		} else if (this.ghostControler.animType==2){
			ghostBikeAudioSource.clip = Resources.Load("SoundFx/BikeIdle2", typeof(AudioClip)) as AudioClip;
		} else {
			ghostBikeAudioSource.clip = Resources.Load("SoundFx/motoride", typeof(AudioClip)) as AudioClip;
		}
		
		ghostBikeAudioSource.Play();

	}

	/// <summary>
	/// Spaces its steps 0.3 s apart. setupDetails must come before updateCharacter and updateBike,
	/// which index its maps, and the audio source is fetched before updateBike plays it.
	/// updateCharacter also sets the head material that the ghost methods need.
	/// </summary>
	private IEnumerator Start(){
		yield return new WaitForSeconds(0.3f);
		setupDetails();
		ghostBikeAudioSource = this.ghostControler.GetComponent<AudioSource>();
		yield return new WaitForSeconds(0.3f);
		updateCharacter();
		yield return new WaitForSeconds(0.3f);
		
		updateBike();
		yield return new WaitForSeconds(0.3f);
		
		HQAdditionalMethods.updateUserData();
		
		yield return new WaitForSeconds(0.3f);
		if(charLockItems.Count == 0){
			setUpCharLocks();
		}
		
		yield return new WaitForSeconds(0.3f);
		if(bikesLockItems.Count == 0){
			setUpBikeLocks();
		}
	}

	private void setUpCharLocks(){

	}


	private void setUpBikeLocks(){


	}

	public void checkCharLocks(){

	}

	public void checkBikeLocks (){

	}
}
