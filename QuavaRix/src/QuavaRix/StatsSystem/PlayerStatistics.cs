/*
 * Keeps one process-wide table of named game values (counters, totals, per-run figures, unlock
 * flags and settings), all stored as doubles in a static dictionary that the static constructor
 * fills with defaults. Callers read values by key and change them through updateValue. updateValue
 * can also apply the same change to a matching "Total_" key, and it notifies OpenQuest for keys
 * registered through registerChallengeStatsToCheck. The table is saved and loaded as JSON under
 * the name "PlayerStatistics". Loading only overwrites keys the defaults already define, and it
 * always zeroes the "Run_" keys. ResetStatistics restores the defaults while carrying over three
 * values, then saves and resets the open quest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
using QuavaRix.QuestSystem;

namespace QuavaRix.StatsSystem
{
    /// <summary>
    /// This class goal is to store all the recordable stats in the game as well as some default settings.
    /// The values are all stored as doubles, keyed by their names.
    /// </summary>
    public class PlayerStatistics
    {

        //recording stats
        static Dictionary<string, double> _map = new Dictionary<string, double>();
        /// <summary>
        /// Keys whose changes checkOpenQuestCompleteness forwards to OpenQuest. It starts empty, so
        /// nothing is forwarded until registerChallengeStatsToCheck supplies a list, and that
        /// method replaces the list as a whole.
        /// </summary>
        static List<string> _statsToCheck = new List<string>();

        /// <summary>
        /// Runs once before the class is first used, so every default key is present before any
        /// getter, updateValue or DeserializeStatistics call.
        /// </summary>
        static PlayerStatistics()
        {
            defaultData();
        }

        /// <summary>
        /// Rebuilds the whole map with its starting values. Both the static constructor and
        /// ResetStatistics call it, so any value not saved beforehand is lost.
        /// </summary>
        public static void defaultData()
        {
            // Dictionary.Add throws on a key that already exists, so the map must be emptied
            // before the defaults are added again on a later call.
            _map.Clear();
			
            // Every literal here, int or float, is widened to double on the way in. The key set
            // built by this method is also the only set DeserializeStatistics will load, so a stat
            // not added here can't be restored from a save.
            _map.Add("Total_plays", 0);
            _map.Add("Total_Score", 0);
            _map.Add("Total_Distance", 0);
            _map.Add("Best_Score", 0);
            // Paired with "Run_Coins": updateValue with updateTotals set builds the name "Total_"
            // + key, so this key receives each change made to Run_Coins that way.
            _map.Add("Total_Run_Coins", 0);
            _map.Add("Coins_Spent", 0);
            _map.Add("Coins_Purchased", 0);
            _map.Add("Friends_Playing", 0);
            _map.Add("PayingCustomer", 0);
            _map.Add("videosWatched", 0);
			
            _map.Add("Skipped_Challenges", 0);
            _map.Add("Total_Skipped_Challenges", 0);
            _map.Add("Total_Maxed_Upgrades", 0);
			_map.Add("Total_Glide_Time", 0);
			_map.Add("Total_JumpObstacles", 0);
			_map.Add("Total_DuckObstacles", 0);
			_map.Add("Total_CloseCalls",0f);
			_map.Add("Total_JumperHits", 0f);
			_map.Add("Total_RocketJumps", 0f);
			
			_map.Add("Total_CollectiblesCollected", 0);
			_map.Add("Total_BestScoreBeat", 0);
			_map.Add("Total_FireCoinsCompleted", 0);
			
			
			
			_map.Add("Total_Ghostings", 5);
			
			_map.Add("Total_PickMagnet", 0);
			_map.Add("Total_PickRockets", 0);
			_map.Add("Total_PickArmors", 0);
			_map.Add("Total_PickNitros", 0);
			_map.Add("Total_PickDouble", 0);
			_map.Add("Total_PickGas", 0);
			_map.Add("Total_PickEgg", 0);
			_map.Add("Total_PickLuckyWheels", 0);
			
			_map.Add("Total_EggsOpen", 0);
			
			_map.Add("Total_LuckyWheelsSpined", 0);
			_map.Add("Total_LuckyWheelsBought", 0);
			
			_map.Add("Total_GasCanisterUsed", 0);
			_map.Add("Total_Badges", 0);
			
			_map.Add("Total_CarClimbs", 0);
			_map.Add("Total_AirClimbs", 0);
			_map.Add("Total_Bump", 0);		//per air/car/poloius
			_map.Add("Total_BumpCar", 0);
			_map.Add("Total_FriendsPulverized", 0);
			
			_map.Add("Tutorial_RocketJump", 0);
			_map.Add("Tutorial_Ghosting", 0);
			_map.Add("Tutorial_Egg", 0);
			_map.Add("Tutorial_Magnet", 0);
			_map.Add("Tutorial_Multiplier", 0);
			_map.Add("Tutorial_Nitro", 0);
			_map.Add("Tutorial_Plane", 0);
			_map.Add("Tutorial_Coingroup", 0);
			_map.Add("Tutorial_Armor", 0);
			_map.Add("Tutorial_Headstart", 0);

			_map.Add("Total_GhostCollects", 0);
			_map.Add("Total_KittyCollects", 0);
			_map.Add("Total_VeilCollects",0);
			_map.Add("Total_VoodooCollects", 0);
			_map.Add("Total_ShadowCollects", 0);
			_map.Add("Total_WoofCollects", 0);
			_map.Add("Total_BulletCollects", 0);
			_map.Add("Total_CutlassCollects", 0);
			_map.Add("Total_WheelsCollects", 0);
			_map.Add("Total_SquidCollects", 0);

            _map.Add("User_Lang", 0);
            _map.Add("User_Level", 1);
            _map.Add("User_SP", 0);
            _map.Add("User_Cur_Char", 1);
            _map.Add("User_Cur_Bike", 1);
            _map.Add("User_Coins", 0);
            _map.Add("User_Ghostings", 10);
            _map.Add("User_Hearts", 5);
            _map.Add("User_Rockets", 0);
			_map.Add("User_LuckyWheels", 0);
			_map.Add("User_Glides", 0f);
			_map.Add("User_Eggs", 0f);
			_map.Add("User_GasCans", 12);
			_map.Add("User_Headstarts", 5);
			
						
			
            // resetRunStatistics zeroes every key with the "Run_" prefix, so per-run values belong
            // under this prefix and nothing meant to last across runs should use it.
            _map.Add("Run_Score", 0);
            _map.Add("Run_Distance", 0);
            _map.Add("Run_Coins", 0);
            _map.Add("Run_Rockets", 0);
            _map.Add("Run_RocketsUsed", 0);
			_map.Add("Run_JumpObstacles", 0);
			_map.Add("Run_DuckObstacles", 0);
			_map.Add("Run_ChallengeTrigger", 0);
			_map.Add("Run_Glide_Time", 0f);
            _map.Add("Run_CloseCalls", 0);
            _map.Add("Run_FriendsPulverized", 0);
            _map.Add("Run_CarClimbs", 0);
            _map.Add("Run_AirClimbs", 0);
			
			_map.Add("Run_CarClimb", 0);
			_map.Add("Run_AirClimb", 0);
			_map.Add("Run_CarClimbX5", 0);
			_map.Add("Run_CarClimbX10", 0);
			_map.Add("Run_CarClimbX20", 0);
			
			_map.Add("Run_WatchedAd", 0);
			
			_map.Add("Run_CollectiblesCollected", 0);
			
			_map.Add("Run_PickGas", 0);
			_map.Add("Run_PickGhost", 0);
			_map.Add("Run_PickMagnet", 0);
			_map.Add("Run_PickArmor", 0);
			_map.Add("Run_PickNitro", 0);
			_map.Add("Run_PickRockets", 0);
			_map.Add("Run_PickLuckyWheel", 0);
			_map.Add("Run_PickEgg", 0);
			_map.Add("Run_PickDouble", 0);
			
			_map.Add("Run_Chostings", 0);
			_map.Add("Run_BestScoreBeat", 0);
			_map.Add("Run_ChallengesCompleted", 0);
			_map.Add("Run_FireCoinsCompleted", 0);

			_map.Add("Run_JumperHits", 0f);
			_map.Add("Run_RocketJumps", 0f);
			
			_map.Add("Run_Bump", 0);		//per air/police/car
			_map.Add("Run_BumpCar", 0);
			_map.Add("Run_BumpPolice", 0);
			
			_map.Add("Run_ArmorWithoutCrash", 0);
			
			_map.Add("Run_PoliceCarClimb", 0);
			_map.Add("Run_RampClimb", 0);
			_map.Add("Run_OutOfGas", 0);
			
            _map.Add("IAP_Double_Coins", 1);
            _map.Add("IAP_No_Gas", 0);
            
            _map.Add("Game_Starting_Rockets", 5);	//adaugat
			_map.Add("Game_LastTimestamp", 0f);		//adaugat	//last saved time
			_map.Add("Game_RewardSeconds", 0f);		//adaugat	//seconds left to reward
            _map.Add("Game_GasMax", 12);
            
            _map.Add("Ghost_Reflexes", 0);
            _map.Add("Glide_Level", 0);
            _map.Add("Rocket_Level", 0);
            _map.Add("Collectible_Ghosting_Level", 0);
            _map.Add("Collectible_Magnet_Level", 0);
            _map.Add("Collectible_Double_Score_Level", 0);
            _map.Add("Collectible_Armor_Level", 0);
            _map.Add("Collectible_Gas_Tank_Level", 1);
            _map.Add("Collectible_Nitro_Level", 0);
            _map.Add("Collectible_Airplane_Level", 0);
            _map.Add("Collectible_HeadStart_Level", 0);

            _map.Add("Character_c1", 2);//0 locked, 1 unlocked, 2 active
            _map.Add("Character_c2", 1);
            _map.Add("Character_c3", 0);
            _map.Add("Character_c4", 0);
            _map.Add("Character_c5", 0);
            _map.Add("Character_c6", 0);
            _map.Add("Character_c7", 0);
            _map.Add("Character_c8", 0);
            _map.Add("Character_c9", 0);
            _map.Add("Character_c10",0);

            _map.Add("Unlocked_c1", 1);
            _map.Add("Unlocked_c2", 1);
            _map.Add("Unlocked_c3", 0);
            _map.Add("Unlocked_c4", 0);
            _map.Add("Unlocked_c5", 0);
            _map.Add("Unlocked_c6", 0);
            _map.Add("Unlocked_c7", 0);
            _map.Add("Unlocked_c8", 0);
            _map.Add("Unlocked_c9", 0);
            _map.Add("Unlocked_c10", 1);

			
            _map.Add("Bike_b1", 2);
			_map.Add("Bike_b11", 0);
			_map.Add("Bike_b12", 0);
			_map.Add("Bike_b13", 0);
			
            _map.Add("Bike_b2", 0);
			_map.Add("Bike_b21", 0);
			_map.Add("Bike_b22", 0);
			
            _map.Add("Bike_b3", 0);
			_map.Add("Bike_b31", 0);
			_map.Add("Bike_b32", 0);
			_map.Add("Bike_b33", 0);
			
            _map.Add("Bike_b4", 0);
			_map.Add("Bike_b41", 0);
			_map.Add("Bike_b42", 0);
			
            _map.Add("Bike_b5", 0);
			_map.Add("Bike_b51", 0);
			_map.Add("Bike_b52", 0);
			_map.Add("Bike_b53", 0);
			
            _map.Add("Bike_b6", 0);
			_map.Add("Bike_b61", 0);
			_map.Add("Bike_b62", 0);
			_map.Add("Bike_b63", 0);
			
            _map.Add("Bike_b7", 0);
			_map.Add("Bike_b71", 0);
			_map.Add("Bike_b72", 0);
			_map.Add("Bike_b73", 0);
			_map.Add("Bike_b74", 0);
			_map.Add("Bike_b75", 0);
			
            _map.Add("Bike_b8", 0);
			
            _map.Add("Unlocked_b1", 1);
			_map.Add("Unlocked_b11", 0);
			_map.Add("Unlocked_b12", 0);
			_map.Add("Unlocked_b13", 0);
			
            _map.Add("Unlocked_b2", 0);
			_map.Add("Unlocked_b21", 0);
			_map.Add("Unlocked_b22", 0);
			
            _map.Add("Unlocked_b3", 0);
			_map.Add("Unlocked_b31", 0);
			_map.Add("Unlocked_b32", 0);
			_map.Add("Unlocked_b33", 0);
			
            _map.Add("Unlocked_b4", 0);
			_map.Add("Unlocked_b41", 0);
			_map.Add("Unlocked_b42", 0);
			
            _map.Add("Unlocked_b5", 0);
			_map.Add("Unlocked_b51", 0);
			_map.Add("Unlocked_b52", 0);
			_map.Add("Unlocked_b53", 0);
			
            _map.Add("Unlocked_b6", 0);
			_map.Add("Unlocked_b61", 0);
			_map.Add("Unlocked_b62", 0);
			_map.Add("Unlocked_b63", 0);
			
            _map.Add("Unlocked_b7", 0);
			_map.Add("Unlocked_b71", 0);
			_map.Add("Unlocked_b72", 0);
			_map.Add("Unlocked_b73", 0);
			_map.Add("Unlocked_b74", 0);
			_map.Add("Unlocked_b75", 0);
			
			_map.Add("Unlocked_b8", 0);
            
            _map.Add("Option_Sound", 1);
            _map.Add("Option_Quality", 1);
            _map.Add("Option_Language", 0);
            
            _map.Add("Block_Tutorial", 1);//0 locked, 1 unlocked
            _map.Add("Block_Simple", 0);
            _map.Add("Block_City", 0);
            _map.Add("Block_Alley", 0);
            _map.Add("Block_Fields", 0);
            _map.Add("Block_Tunnel", 0);
            _map.Add("Block_Buildings", 0);
            _map.Add("Block_Subs", 0);
            _map.Add("Block_Bridge", 0);
            _map.Add("Block_Beach", 0);

			_map.Add("The_League", 0f);
			_map.Add("Friends_Tier1", 0f);
			_map.Add("Friends_Tier2", 0f);
			_map.Add("Friends_Tier3", 0f);
			_map.Add("Friends_Tier4", 0f);
			
			_map.Add("vr1", 1f);//tutorial
			_map.Add("vr2", 0f);//ghosting
			_map.Add("vr3", 0f);//magnet
			_map.Add("vr4", 0f);//headstart
			_map.Add("vr5", 0f);//nitro
			_map.Add("vr6", 0f);//armor
			_map.Add("vr7", 0f);//rocket
			_map.Add("vr8", 0f);//lucky wheel
			_map.Add("vr9", 0f);//dragon egg
			_map.Add("vr10", 0f);//airplane
			_map.Add("vr11", 0f);//cannonball
			_map.Add("vr12", 0f);//lives
			
			_map.Add("vr1Reward", 500f);//tutorial done
			_map.Add("vr2Reward", 500f);//ghosting done
			_map.Add("vr3Reward", 500f);
			_map.Add("vr4Reward", 500f);
			_map.Add("vr5Reward", 500f);
			_map.Add("vr6Reward", 500f);
			_map.Add("vr7Reward", 500f);
			_map.Add("vr8Reward", 500f);
			_map.Add("vr9Reward", 500f);
			_map.Add("vr10Reward", 500f);
			_map.Add("vr11Reward", 500f);
			_map.Add("vr12Reward", 500f);
			
			_map.Add("firstpopup", 0f);
			_map.Add("purgeTimes", 0f);
			_map.Add("achUpdate", 0f);
			

			//achievements
			_map.Add("a0", 0f);
			_map.Add("a1", 0f);
			_map.Add("a2", 0f);
			_map.Add("a3", 0f);
			_map.Add("a4", 0f);
			_map.Add("a5", 0f);
			_map.Add("a6", 0f);
			_map.Add("a7", 0f);
			_map.Add("a8", 0f);
			_map.Add("a9", 0f);
			
			_map.Add("a10", 0f);
			_map.Add("a11", 0f);
			_map.Add("a12", 0f);
			_map.Add("a13", 0f);
			_map.Add("a14", 0f);
			_map.Add("a15", 0f);
			_map.Add("a16", 0f);
			_map.Add("a17", 0f);
			_map.Add("a18", 0f);
			_map.Add("a19", 0f);
			
			_map.Add("a20", 0f);
			_map.Add("a21", 0f);
			_map.Add("a22", 0f);
			_map.Add("a23", 0f);
			_map.Add("a24", 0f);
			_map.Add("a25", 0f);
			_map.Add("a26", 0f);
			_map.Add("a27", 0f);
			_map.Add("a28", 0f);
			_map.Add("a29", 0f);
			
			_map.Add("a30", 0f);
			_map.Add("a31", 0f);
			_map.Add("a32", 0f);
			_map.Add("a33", 0f);
			_map.Add("a34", 0f);
			_map.Add("a35", 0f);
			_map.Add("a36", 0f);
			_map.Add("a37", 0f);
			_map.Add("a38", 0f);
			_map.Add("a39", 0f);
			
			_map.Add("a40", 0f);
			_map.Add("a41", 0f);
			_map.Add("a42", 0f);
			_map.Add("a43", 0f);
			_map.Add("a44", 0f);
			_map.Add("a45", 0f);
			_map.Add("a46", 0f);
			_map.Add("a47", 0f);
			_map.Add("a48", 0f);
			
			_map.Add("FacebookLikeBedbug", 0f);
			_map.Add("FacebookLikeThisGame", 0f);
			_map.Add("RateThisGame", 0f);
			_map.Add("TwitterFollowBedbug", 0f);
			_map.Add("TwitterFollowThisGame", 0f);
			
			_map.Add("DoneAllReward", 0f);
        }
//-----------------------
	public static double setDoubleValue (string keyToChange, double updatedValue)
	{
        _map[keyToChange] = updatedValue;
        return _map[keyToChange];
    }

    public static double getDoubleValue(string keyToLookFor)
    {
        // A missing key logs a warning and yields -1 instead of throwing.
        if (!_map.ContainsKey(keyToLookFor))
        {
            Debug.LogWarning(keyToLookFor + " not found!");
            return -1;
        }
        return _map[keyToLookFor];
	}
	
//-----------------------

    public static float updateValue(string keyToChange, float updatedValue = 1, bool addToExisting = false)
    {
		return PlayerStatistics.updateValue(keyToChange, false, updatedValue, addToExisting);
	}
//-----------------------
    public static float updateValue(string keyToChange, bool updateTotals = false, float updatedValue = 1, bool addToExisting = true)
    {
        if (!_map.ContainsKey(keyToChange))
        {
            Debug.LogWarning(keyToChange + " not found!");
            return -1;
        }
        
        if (addToExisting)
        {
            // Add mode example: with Run_Coins at 3 and Total_Run_Coins at 10, adding 1 gives 4
            // and 11.
            _map[keyToChange] += updatedValue;
			
			if(updateTotals)
			{
				string otherKey = "Total_"+keyToChange;
				if(otherKey != keyToChange)
				{
					// A stat without a matching total, such as Run_Score (there is no
					// "Total_Run_Score" default), updates only itself and logs nothing.
					if(_map.ContainsKey(otherKey))
					{
						_map[otherKey] += updatedValue;
						checkOpenQuestCompleteness(otherKey);
					}
				}
			}
			
			
        }
        else
        {
			if(updateTotals)
			{
				string otherKey = "Total_"+keyToChange;
				if(otherKey != keyToChange)
				{
					if(_map.ContainsKey(otherKey))
					{
						// Set mode passes only the difference to the total, so this must run
						// before the stat is overwritten below. Example: with Run_Coins at 4 and
						// Total_Run_Coins at 11, setting 7 adds 3, giving 7 and 14.
						_map[otherKey] += updatedValue - _map[keyToChange];
						checkOpenQuestCompleteness(otherKey);
					}
				}
			}
			
            _map[keyToChange] = updatedValue;
        }
		// The total, if any, was checked first; this check sees the stat's value after the change.
		checkOpenQuestCompleteness(keyToChange);

        return (float)_map[keyToChange];
    }

	/// <summary>
	/// Only for keys in _statsToCheck, forwards the current value as a float to OpenQuest and
	/// returns its answer. Any other key gives false without calling OpenQuest.
	/// </summary>
	private static bool checkOpenQuestCompleteness(string keyToChange)
	{
		if (_statsToCheck.Contains(keyToChange))
        	{
				return OpenQuest.checkCompleteness(keyToChange, (float)_map[keyToChange] );//return true if is completed already
			}
			return false;
	}

//-----------------------
	public static bool hasKey(string key)
	{
		return _map.ContainsKey(key);
	}

    public static float getValue(string keyToLookFor)
    {
        if (!_map.ContainsKey(keyToLookFor))
        {
            Debug.LogWarning(keyToLookFor + " not found!");
            return -1;
        }
        // Values are kept as doubles but returned as float here, so large or finely fractional
        // values can lose precision; getDoubleValue returns the full double.
        return (float)_map[keyToLookFor];
    }

	/// <summary>
	/// Replaces the watched keys with the given list, all or nothing: if any name is not in the
	/// map, the previous list is restored and false is returned. An empty input also keeps the
	/// previous list but returns true. Example: ["Run_Coins", "Nope"] adds Run_Coins, reaches Nope,
	/// restores the old list and returns false.
	/// </summary>
	public static bool registerChallengeStatsToCheck(List<string> statsToCheck)
    {
		//back up the initial list, just to revert it back if needed
		List<string> previousStats =  new List<string>(_statsToCheck);

		//clear out old list
		_statsToCheck.Clear();
		
		//copy new list insted
		foreach (string stat in statsToCheck)
		{
			// Only keys the map already holds are accepted, so a stat must be defined in
			// defaultData before a quest can watch it.
			if (_map.ContainsKey(stat))
			{
				_statsToCheck.Add(stat);
			}
			else
			{
				_statsToCheck = previousStats;
				return false;
			}
		}
		if(_statsToCheck.Count == 0)
		{
			_statsToCheck = previousStats;
		}
		return true;
	}

    public static void resetRunStatistics()
    {
 		// Walks a snapshot of the keys so the map can be written inside the loop without
 		// disturbing the enumeration.
 		List<string> keys = new List<string> (_map.Keys);
        foreach (string key in keys)
        {
            if (key.StartsWith("Run_"))
            {
                // Applies to all keys starting with "Run_" and bypasses updateValue, so totals are
                // untouched and no quest check runs.
                _map[key] = 0;
            }
        }
    }
    /// <summary>
    /// Writes the whole map as one JSON object through PersistenceManager under the name
    /// "PlayerStatistics" and returns whether the save reported success.
    /// </summary>
    public static bool SerializeStatistics()
    {
		string json = JsonMapper.ToJson(_map);
		return PersistenceManager.saveText(json, "PlayerStatistics");
	}

    public static bool DeserializeStatistics()
    {
		string json = PersistenceManager.loadObject("PlayerStatistics");
		
		// With nothing saved, the current values stay in place; the run keys are still zeroed, and
		// false signals that no data was loaded.
		if(string.IsNullOrEmpty(json))
		{
			resetRunStatistics();
			return false;
		}
		
		JsonData dict = JsonMapper.ToObject(json);
		
		List<string> keys = new List<string> (_map.Keys);
		
		// Only keys the current map defines are copied: extra names in the saved JSON are ignored,
		// and keys the save lacks keep their current values.
		foreach(string key in keys)
		{
			if(((IDictionary)dict).Contains(key))
			{
				_map[key] = (double)dict[key];
			}
		}

        // Per-run values are never carried over from a save; they are zeroed after loading on both
        // paths.
        resetRunStatistics();
		return true;
	}
//-----------------------
    /// <summary>
    /// Restores the default values (run statistics included), keeping the purge count, league and first popup flag.
    /// </summary>
    public static void ResetStatistics()
    {
		// These values are read before defaultData clears the map.
		float purgeTimes = getValue("purgeTimes");
		float league = getValue("The_League");
		float firstpopup = getValue("firstpopup");
		
        defaultData();
        
		// The first updateValue overload sets rather than adds. purgeTimes ends one above its old
		// value (2 becomes 3), while league and firstpopup return to their previous values.
		updateValue("purgeTimes", purgeTimes+1, false);
		updateValue("The_League", league, false);
		updateValue("firstpopup", firstpopup, false);
		
        // The freshly reset map is saved first; only then is the open quest reset and saved as
        // well.
        SerializeStatistics();
		
		
		OpenQuest.Reset(0);
        OpenQuest.SerializeOpenQuest();
	}
}
}
