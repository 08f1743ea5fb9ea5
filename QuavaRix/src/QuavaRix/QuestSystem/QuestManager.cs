/*
 * Builds one shared static table of 35 quests and returns quests by index. Each quest has three
 * challenges and one reward. The static constructor fills the list before any member of the class
 * is first used, so callers can read quests or call getItem without any setup. The quests panel
 * shows index n as quest n + 1. It measures each challenge as a player statistic minus the value
 * recorded when the quest opened, so every target counts only progress made while that quest is
 * open.
 */
using System.Collections.Generic;
using QuavaRix.StatsSystem;

namespace QuavaRix.QuestSystem
{
    public class QuestManager
    {
        /// <summary>
        /// This backing store is shared by every caller. The public setter replaces the whole list,
        /// and any code that indexes it by the open quest's id then reads the new list.
        /// </summary>
        private static List<QuestItem> _quests;
        public static List<QuestItem> quests
        {
            get { return _quests; }
            set { _quests = value; }
        }

        /// <summary>
        /// Instances hold no state; all data lives in the static list.
        /// </summary>
        public QuestManager()
        {
        }

        static QuestManager()
        {
            // Capacity 50 is only a starting size. The list holds the 35 quests added below, so
            // valid indices are 0 to 34.
            quests = new List<QuestItem>(50);

            // Index 0, shown as quest 1. Every challenge list is built with capacity 3 and three
            // entries numbered 0 to 2. This matches the three challenge boxes the panel fills by
            // position. The reward of every quest here is prize "level" with value 1.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_Run_Coins", 500, "coinallinfo", "coinchtitle"),
                new ChallengeItem(1, "Total_Score", 1000, "totalscore", "scorechtitle"),
                new ChallengeItem(2, "Total_CollectiblesCollected", 8, "totalcollectsinfo", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 1. The Run_Coins target of 300 rises to 800 at index 13 and 1550 at index 28.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Coins", 300, "coinsingleinfo", "coinchtitle"),
                new ChallengeItem(1, "Run_JumpObstacles", 10, "jumpchallengeinfo", "gameplaytitle"),
                new ChallengeItem(2, "Run_RocketJumps", 5, "rocketjumpchallengeinfo", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 2. Progress is the current value minus the value when the quest opened, so
            // Total_EggsOpen 5 means five more eggs opened after this quest starts, not five in
            // all.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_EggsOpen", 5, "totaleggsopend", "collecttitle"),
                new ChallengeItem(1, "Total_DuckObstacles", 10, "totalduckobstacles", "gameplaytitle"),
                new ChallengeItem(2, "Run_Glide_Time", 8, "runglidetime", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 3. Run_Score targets across the table are 3000 here, 20000 at index 9, 50000
            // at index 16, 120000 at index 24 and 25000 at index 28.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_CarClimbs", 5, "runcarclimbs", "gameplaytitle"),
                new ChallengeItem(1, "Run_CloseCalls", 5, "runclosecalls", "gameplaytitle"),
                new ChallengeItem(2, "Run_Score", 3000, "scorechallengeinfo", "scorechtitle")
            }, new RewardItem("level", 1)));

            // Index 4. Coins_Spent 2000 is the smallest of its targets, which reach 40000 at index
            // 16, 60000 at index 21 and 220000 at index 34.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_Run_Coins", 1500, "coinallinfo", "coinchtitle"),
                new ChallengeItem(1, "Coins_Spent", 2000, "coinsspent", "coinchtitle"),
                new ChallengeItem(2, "Run_CarClimb", 3, "runcarclimb", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 5. Three action counts with targets of 5, 3 and 5. Keys are looked up verbatim
            // in PlayerStatistics, so they must match exactly.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Chostings", 5, "runuseghost", "gameplaytitle"),
                new ChallengeItem(1, "Run_PickMagnet", 3, "runpickmagnet", "collecttitle"),
                new ChallengeItem(2, "Run_Bump", 5, "runbump", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 6. The panel shows 0/1 for Run_FriendsPulverized until its statistic gains 1
            // after opening, and 1/1 from then on, because larger gains are capped at the target.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_PickNitro", 2, "runpicknitro", "collecttitle"),
                new ChallengeItem(1, "Run_FriendsPulverized", 1, "friendsbeat", "friendchtitle"),
                new ChallengeItem(2, "Run_JumperHits", 5, "runjumperhit", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 7. The info key alone picks the localized description, so one statistic can
            // carry different wording, as Run_Bump does here with runbumpcar.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Bump", 8, "runbumpcar", "gameplaytitle"),
                new ChallengeItem(1, "Run_FireCoinsCompleted", 3, "firecoinscomplete", "gameplaytitle"),
                new ChallengeItem(2, "Run_CloseCalls", 10, "runclosecalls", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 8. Run_JumpObstacles 20 doubles the 10 at index 1, and appears again with 25,
            // 30 and 30 at indices 19, 27 and 33.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_ArmorWithoutCrash", 1, "armorwithoutcrash", "gameplaytitle"),
                new ChallengeItem(1, "Run_AirClimbs", 10, "runairclimbs", "gameplaytitle"),
                new ChallengeItem(2, "Run_JumpObstacles", 20, "jumpchallengeinfo", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 9. Total_CollectiblesCollected 20 comes after 8 at index 0 and before 40 at
            // index 19, each counted from that quest's own opening value.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Score", 20000, "scorechallengeinfo", "scorechtitle"),
                new ChallengeItem(1, "Total_CollectiblesCollected", 20, "totalcollectsinfo", "collecttitle"),
                new ChallengeItem(2, "Run_CarClimb", 5, "runcarclimb", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 10. Total_Run_Coins targets run 500, 1500, 5000 and 15000 at indices 0, 4, 10
            // and 24.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_JumperHits", 10, "runjumperhit", "gameplaytitle"),
                new ChallengeItem(1, "Total_JumpObstacles", 40, "totaljumps", "gameplaytitle"),
                new ChallengeItem(2, "Total_Run_Coins", 5000, "coinallinfo", "coinchtitle")
            }, new RewardItem("level", 1)));

            // Index 11. Total_DuckObstacles 40 sits between 10 at index 2 and 80 at index 21; the
            // largest, 300, is at index 32.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_AirClimb", 5, "runairclimb", "gameplaytitle"),
                new ChallengeItem(1, "Total_DuckObstacles", 40, "totalducks", "gameplaytitle"),
                new ChallengeItem(2, "Run_PickGas", 3, "runpickgas", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 12. Run_CarClimbs targets are 5, 15, 30, 25 and 40 at indices 3, 12, 24, 26
            // and 31.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_CarClimbs", 15, "runcarclimbs", "gameplaytitle"),
                new ChallengeItem(1, "Run_FireCoinsCompleted", 10, "firecoinscomplete", "gameplaytitle"),
                new ChallengeItem(2, "Run_PickMagnet", 5, "runpickmagnet", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 13. Run_RocketJumps 15 sits between 5 at index 1 and 20 at indices 18 and 20.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_AirClimbs", 20, "runairclimbs", "gameplaytitle"),
                new ChallengeItem(1, "Run_RocketJumps", 15, "rocketjumpchallengeinfo", "gameplaytitle"),
                new ChallengeItem(2, "Run_Coins", 800, "coinsingleinfo", "coinchtitle")
            }, new RewardItem("level", 1)));

            // Index 14. Total_Score targets are 1000, 100000, 250000 and 500000 at indices 0, 14,
            // 19 and 25, each to be gained after that quest opens.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_Score", 100000, "totalscore", "scorechtitle"),
                new ChallengeItem(1, "Run_PickRockets", 5, "runpickrockets", "collecttitle"),
                new ChallengeItem(2, "Run_Glide_Time", 12, "runglidetime", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 15. Run_FireCoinsCompleted 15 follows 3 at index 7 and 10 at index 12.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_PickGas", 5, "runpickgas", "collecttitle"),
                new ChallengeItem(1, "Run_FireCoinsCompleted", 15, "firecoinscomplete", "gameplaytitle"),
                new ChallengeItem(2, "Run_AirClimb", 15, "runairclimb", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 16. Run_PickMagnet 10 is the highest magnet target; the earlier ones are 3 at
            // index 5 and 5 at indices 12 and 30.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Score", 50000, "scorechallengeinfo", "scorechtitle"),
                new ChallengeItem(1, "Coins_Spent", 40000, "coinsspent", "coinchtitle"),
                new ChallengeItem(2, "Run_PickMagnet", 10, "runpickmagnet", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 17. Run_ArmorWithoutCrash 3 follows 1 at index 8 and precedes 4 at index 27.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_PickNitro", 5, "runpicknitro", "collecttitle"),
                new ChallengeItem(1, "Run_Bump", 10, "runbumpcar", "gameplaytitle"),
                new ChallengeItem(2, "Run_ArmorWithoutCrash", 3, "armorwithoutcrash", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 18. Run_PickEgg 3 is the first egg-pickup target, followed by 8 at index 23
            // and 10 at index 32.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Chostings", 3, "runuseghost", "gameplaytitle"),
                new ChallengeItem(1, "Run_RocketJumps", 20, "rocketjumpchallengeinfo", "gameplaytitle"),
                new ChallengeItem(2, "Run_PickEgg", 3, "runpickegg", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 19. This Total_CollectiblesCollected entry uses info key totalcollectibles
            // rather than totalcollectsinfo, so its description comes from a different
            // localization entry.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_Score", 250000, "totalscore", "scorechtitle"),
                new ChallengeItem(1, "Run_JumpObstacles", 25, "jumpchallengeinfo", "gameplaytitle"),
                new ChallengeItem(2, "Total_CollectiblesCollected", 40, "totalcollectibles", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 20. Three gameplay counts: 15 bumps, 10 car climbs and 20 rocket jumps.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Bump", 15, "runbump", "gameplaytitle"),
                new ChallengeItem(1, "Run_CarClimb", 10, "runcarclimb", "gameplaytitle"),
                new ChallengeItem(2, "Run_RocketJumps", 20, "rocketjumpchallengeinfo", "gameplaytitle")
            }, new RewardItem("level", 1)));
			
			// Index 21. Coins_Spent 60000 is paired with Total_DuckObstacles 80 and Run_PickGas 4.
			quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_DuckObstacles", 80, "totalduckobstacles", "gameplaytitle"),
                new ChallengeItem(1, "Coins_Spent", 60000, "coinsspent", "coinchtitle"),
                new ChallengeItem(2, "Run_PickGas", 4, "runpickgas", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 22. These are the first Total_Ghostings and Total_PickRockets entries, with
            // targets 10 and 15.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_Ghostings", 10, "totalghostuse", "gameplaytitle"),
                new ChallengeItem(1, "Run_JumperHits", 15, "runjumperhit", "gameplaytitle"),
                new ChallengeItem(2, "Total_PickRockets", 15, "totalpickrockets", "collecttitle")
            }, new RewardItem("level", 1)));

            // Index 23. Run_Glide_Time targets are 8, 12, 22, 36 and 60 at indices 2, 14, 23, 29
            // and 34, and the panel prints this progress rounded to two decimals.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_PickArmors", 10, "totalpickarmor", "collecttitle"),
                new ChallengeItem(1, "Run_Glide_Time", 22, "runglidetime", "gameplaytitle"),
                new ChallengeItem(2, "Run_PickEgg", 8, "runpickegg", "gameplaytitle")
            }, new RewardItem("level", 1)));

            // Index 24. This holds the highest Run_Score target, 120000, together with
            // Total_Run_Coins 15000 and Run_CarClimbs 30.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
            new ChallengeItem(0, "Total_Run_Coins", 15000, "coinallinfo", "coinchtitle"),
					new ChallengeItem(1, "Run_Score", 120000, "scorechallengeinfo", "scorechtitle"),
					new ChallengeItem(2, "Run_CarClimbs", 30, "runcarclimbs", "gameplaytitle")
				}, new RewardItem("level", 1)));
			
			// Index 25. Total_Score 500000 is the largest score target. Total_CloseCalls 30
			// appears here first, followed by 40 at index 33.
			quests.Add (new QuestItem (new List<ChallengeItem> (3) {   
            new ChallengeItem (0, "Total_CloseCalls", 30, "totalclosecalls", "gameplaytitle"),
					new ChallengeItem (1, "Total_Score", 500000, "totalscore", "scorechtitle"),
					new ChallengeItem (2, "Run_Bump", 20, "runbump", "gameplaytitle")
				}, new RewardItem ("level", 1)));

            // Index 26. Total_EggsOpen 10 is twice the target at index 2, and Run_CarClimbs 25
            // uses info key runcarclimb2.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_EggsOpen", 10, "totaleggsopend", "collecttitle"),
					new ChallengeItem(1, "Run_AirClimbs", 30, "runairclimbs", "storetitle"),
					new ChallengeItem(2, "Run_CarClimbs", 25, "runcarclimb2", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 27. Total_PickArmors 15 follows 10 at index 23.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_JumpObstacles", 30, "jumpchallengeinfo", "gameplaytitle"),
					new ChallengeItem(1, "Total_PickArmors", 15, "totalpickarmor", "collecttitle"),
					new ChallengeItem(2, "Run_ArmorWithoutCrash", 4, "armorwithoutcrash", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 28. Run_Coins 1550 is the largest target for that key.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
            new ChallengeItem(0, "Run_Coins", 1550, "coinsingleinfo", "coinchtitle"),
					new ChallengeItem(1, "Run_JumperHits", 25, "runjumperhit", "gameplaytitle"),
					new ChallengeItem(2, "Run_Score", 25000, "scorechallengeinfo", "scorechtitle")
				}, new RewardItem("level", 1)));

            // Index 29. Run_CloseCalls 25 follows 5 at index 3 and 10 at index 7.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_CloseCalls", 25, "runclosecalls", "gameplaytitle"),
					new ChallengeItem(1, "Run_PickNitro", 4, "runpicknitro", "collecttitle"),
					new ChallengeItem(2, "Run_Glide_Time", 36, "runglidetime", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 30. This is the only Run_DuckObstacles entry; the other duck challenges use
            // Total_DuckObstacles.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_DuckObstacles", 30, "runduckobstacle", "gameplaytitle"),
					new ChallengeItem(1, "Run_PickMagnet", 5, "runpickmagnet", "collecttitle"),
					new ChallengeItem(2, "Run_AirClimb", 25, "runairclimb", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 31. Run_CarClimbs and Run_CarClimb are separate keys, tracked separately, here
            // with targets 40 and 15.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Total_FireCoinsCompleted", 30, "totalfiregroups", "gameplaytitle"),
					new ChallengeItem(1, "Run_CarClimbs", 40, "runcarclimbs", "gameplaytitle"),
					new ChallengeItem(2, "Run_CarClimb", 15, "runcarclimb", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 32. Total_DuckObstacles 300 needs 300 ducks gained after the quest opened.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Bump", 20, "runbumpcar", "gameplaytitle"),
					new ChallengeItem(1, "Run_PickEgg", 10, "runpickegg", "collecttitle"),
				new ChallengeItem(2, "Total_DuckObstacles", 300, "totalduckobstacles", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 33. Three gameplay targets of 30, 25 and 40.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_JumpObstacles", 30, "jumpchallengeinfo", "gameplaytitle"),
					new ChallengeItem(1, "Run_JumperHits", 25, "runjumperhit", "gameplaytitle"),
					new ChallengeItem(2, "Total_CloseCalls", 40, "totalclosecalls", "gameplaytitle")
				}, new RewardItem("level", 1)));

            // Index 34, the last quest, with the largest Run_Glide_Time and Coins_Spent targets,
            // 60 and 220000.
            quests.Add(new QuestItem(new List<ChallengeItem>(3)
            {   
                new ChallengeItem(0, "Run_Glide_Time", 60, "runglidetime", "gameplaytitle"),
					new ChallengeItem(1, "Run_Bump", 30, "runbumppolicecar", "gameplaytitle"),
					new ChallengeItem(2, "Coins_Spent", 220000, "coinsspent", "coinchtitle")
				}, new RewardItem("level", 1)));
        }


        // gets the item
        public static QuestItem getItem(int questIndex)
        {
            // The list indexer throws ArgumentOutOfRangeException for an index below 0 or above
            // 34; nothing here checks bounds or wraps the index.
            return quests[questIndex];
        }
    }
}
