using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using QuavaRix.StatsSystem;

namespace QuavaRix.QuestSystem
{
    //An OpenQuest contains a list of optn challenges that will be edited depending on the
    //available challenges for a Quest and the statitics in the Player's PlayerStatistics
    public class OpenQuest
    {
        /// <summary>
        /// Progress of one challenge in the open quest; a struct, so changes must be written back
        /// into the list.
        /// </summary>
        public struct OpenChallenge
        {
            public int id;
            public string statName;
            public double valueOnQuestOpen;
            public bool completed;
        }

        /// <summary>
        /// Same order as the quest's challenge list; the GUI classes index both lists by the same
        /// position.
        /// </summary>
        public static List<OpenChallenge> _challenges = new List<OpenChallenge>();
        public static int questID = 0;
        public static bool isCompleted { get; set; }

        // Event dispatcher on Challenge & Quest completeness
        // The event gets fired by the checkCompleteness, when the increased statistic is the one of the QuestItems bundle.

        // The onQuestComplete is not used by the Quest System, only another external class. It is not necessary, but it might be useful.
        public static event Action<int> OnQuestComplete;
        public static event Action<ChallengeItem> OnChallengeComplete;
        public static event Action<ChallengeItem, double, double> OnChallengeUpdated;

        public OpenQuest(int quest_id)
        {
            Reset(quest_id);
        }

        public static void Reset(int quest_id)
        {
            questID = quest_id;
            isCompleted = false;

            loadChallengesFromManager();
            // A quest with no challenges counts as complete at once, since zero of zero is all.
            if (checkCompleteness())
                isCompleted = true;
        }

        //##############################################################
        //PERSISTENCE AND NETWORKING MANAGEMENT ########################


        private static void loadChallengesFromFile(JsonData challenges)
        {
            if (_challenges == null)
            {
                _challenges = new List<OpenChallenge>();
            }
            _challenges.Clear();
            List<string> challengeStats = new List<string>();

            for (int i = 0; i < challenges.Count; i++)
            {
                OpenChallenge openChallenge = new OpenChallenge();
                openChallenge.id = (int)challenges[i]["id"];
                openChallenge.statName = challenges[i]["statName"].ToString();
                // "Run_" stats count only the current run, so their baseline is always zero and
                // the saved baseline is ignored.
                if (openChallenge.statName.StartsWith("Run_"))
                {
                    openChallenge.valueOnQuestOpen = 0;
                }
                else
                {
                    openChallenge.valueOnQuestOpen = (double)challenges[i]["valueOnQuestOpen"];
                }
                openChallenge.completed = (bool)challenges[i]["completed"];
                _challenges.Add(openChallenge);
                challengeStats.Add(openChallenge.statName);
            }
            // Only these stats are registered for checking, so only they can complete challenges.
            PlayerStatistics.registerChallengeStatsToCheck(challengeStats);
        }



        /* The challenges are initialized with the ID in question and with the StatisticName the challenge requires in order to be completed.
        * The OpenQuest keeps track of the statistics, which must be changed for the Quest to be successfully completed.
        * The valueOnQuestOpen is necessary in order to be able to count up the statistic from where it currently is, independent of the previous played games.
    * I.E. 3 DrivingUpWalls must be performed in order to complete the challenge, although the player has already done 19; one mustn't go to zero in order to count to 3
        * Statistics can change during the game and are read from the Player Statistics bundle
    
        * Goes through the available JSON challenges, searches the Manager for the corresponding challenge and loads its data        
    */

        private static void loadChallengesFromManager()
        {
            if (_challenges == null)
            {
                _challenges = new List<OpenChallenge>();
            }
            _challenges.Clear();

            QuestItem currentQuest = QuestManager.getItem(questID);
            List<string> challengeStats = new List<string>();
            foreach (ChallengeItem challenge in currentQuest.challenges)
            {
                OpenChallenge openChallenge = new OpenChallenge();
                openChallenge.id = challenge.id;
                openChallenge.statName = challenge.statistic;
                if (openChallenge.statName.StartsWith("Run_"))
                {
                    openChallenge.valueOnQuestOpen = 0;
                }
                else
                {
                    // Baseline taken now, so progress counts from the current value, e.g. 19 done
                    // with target 3 completes at 22.
                    openChallenge.valueOnQuestOpen = PlayerStatistics.getValue(openChallenge.statName);
                }
                // A freshly opened quest always starts with no challenge completed.
                openChallenge.completed = false;
                _challenges.Add(openChallenge);
                challengeStats.Add(openChallenge.statName);
            }

            PlayerStatistics.registerChallengeStatsToCheck(challengeStats);
        }

        /*Only called after 2 cases:
    * The onPlayerLoad is fired, and a completeness is checked (one of the challenges could have been left = true)
    * The onStatisticsUpdate is fired, and checkCompleteness is checked (the last statistic of the challenges has been changed)
    * 
    * It goes through all the challenges and counts the successful/unsuccessful ones
    */
        private static bool checkCompleteness()
        {
            if (_challenges == null)
                return false;
            int completed = 0;
            for (int i = 0; i < _challenges.Count; i++)
            {
                if (_challenges[i].completed)
                    completed++;
            }
            if (completed == _challenges.Count)
            {
                isCompleted = true;
                return true;
            }
            return false;
        }

        //This function should be called by the GameManager for Dynamically created Quest items
        // If a Quest requires Jumping and the player has enabled a trick that offers the Jump

        public static void forceCompleteChallenge(int index)
        {
            OpenChallenge forceChallenge = _challenges[index];
            forceChallenge.completed = true;
            // Writes the modified copy back; changing the struct copy alone would not update the
            // list.
            _challenges[index] = forceChallenge;
            if (OnChallengeComplete != null)
            {
                OnChallengeComplete(QuestManager.getItem(questID).getChallenge(forceChallenge.id));
            }
            int currentCompleted = 0;
            for (int i = 0; i < _challenges.Count; i++)
            {
                if (_challenges[i].completed)
                {
                    currentCompleted++;
                }
            }

            //if all challenges completed, mark OpenQuest completed
            if (currentCompleted == _challenges.Count && !isCompleted)
            {
                isCompleted = true;
                if (OnQuestComplete != null)
                {
                    OnQuestComplete(questID);
                }
            }

        }

        /*
    * Goes through all the open challenges for an OpenQuest and checks whether any of them is triggered (the state of the
    * corresponding statistic in PlayerStatistics has been changed)
    * executed by a TriggerMeter
    * @return: true, if a Quest is completed
    */

        public static bool checkCompleteness(string statisticName, float statisticValue)
        {
            if (_challenges == null)
                return false;
            bool questCompleted = false;
            int completedChallenges = 0;
            for (int i = 0; i < _challenges.Count; i++)
            {
                OpenChallenge openChallenge = _challenges[i];
                // Only unfinished challenges on the changed stat are evaluated; finished ones stay
                // completed even if the stat later drops.
                if (!openChallenge.completed && openChallenge.statName == statisticName)
                {
                    QuestItem existingQuest = QuestManager.getItem(questID);
                    ChallengeItem existingChallenge = existingQuest.getChallenge(openChallenge.id);

                    double value = statisticValue - openChallenge.valueOnQuestOpen;
                    // Completion is reached at or above the target, so target 3 completes on
                    // exactly 3.
                    if (value >= existingChallenge.target)
                    {
                        openChallenge.completed = true;
                        // Stored back because openChallenge is a struct copy.
                        _challenges[i] = openChallenge;
                        if (OnChallengeComplete != null)
                        {
                            OnChallengeComplete(existingChallenge);
                        }
                    }
                    if (OnChallengeUpdated != null)
                    {
                        // Sent for every change to a matching unfinished challenge, including the
                        // one that completes it.
                        OnChallengeUpdated(existingChallenge, value, existingChallenge.target);
                    }
                }
                if (openChallenge.completed)
                    completedChallenges++;
            }
            if (completedChallenges == _challenges.Count && !isCompleted)
            {
                isCompleted = true;
                questCompleted = true;
                if (OnQuestComplete != null)
                {
                    OnQuestComplete(questID);
                }
            }
            return questCompleted;
        }

        public static double isChallenged(string statisticName)
        {
            if (_challenges == null)
                return 0;
            // When several unfinished challenges use the stat, the last one's target is returned;
            // 0 means none.
            double challengeTarget = 0;
            for (int i = 0; i < _challenges.Count; i++)
            {
                OpenChallenge openChallenge = _challenges[i];
                if (!openChallenge.completed && openChallenge.statName == statisticName)
                {
                    QuestItem existingQuest = QuestManager.getItem(questID);
                    ChallengeItem existingChallenge = existingQuest.getChallenge(openChallenge.id);
                    challengeTarget = existingChallenge.target;
                }
            }
            return challengeTarget;
        }

        public static bool openNextQuest()
        {
            if (isCompleted)
            {
                //the last QuestTrunk should be excluded from this restriction
                if (questID < QuestManager.quests.Count - 1)
                {
                    PlayerStatistics.updateValue("Skipped_Challenges", 0, false);
                    // Increments questID before Reset, which then loads the next quest's
                    // challenges and baselines.
                    Reset(++questID);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // An unfinished quest stays open and this still returns true.
                return true;
            }
        }


        /* Serialization functions
    * Used in order to save the current state of the Open Quest
    */

        public static bool SerializeOpenQuest()
        {
            string json = "{ \"open_quest_id\": " + questID;

            json += ", \"open_challenges\": ";
            // Saves the whole challenge list, including baselines and completed flags, so they are
            // restored exactly on load.
            json += JsonMapper.ToJson(_challenges);

            json += "}";
            return PersistenceManager.saveText(json, "PlayerOpenQuest");
        }



        public static void DeserializeOpenQuest()
        {
            string json = PersistenceManager.loadObject("PlayerOpenQuest");
            if (string.IsNullOrEmpty(json))
            {
                // With no save the game starts from the first quest.
                Reset(0);
                return;
            }

            JsonData _deserializedJSON = JsonMapper.ToObject(json);

            questID = (int)_deserializedJSON["open_quest_id"];
            // Loads saved state, then recomputes isCompleted from the loaded challenges.
            loadChallengesFromFile(_deserializedJSON["open_challenges"]);
            isCompleted = checkCompleteness();
        }
    }
}
