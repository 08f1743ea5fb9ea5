/*
 * Plain data holder for one quest challenge: an id, the statistic it tracks and its target value,
 * plus info and type strings.
 */
using UnityEngine;

namespace QuavaRix.QuestSystem
{
    /// <summary>
    /// This holds the raw challenge data.
    /// </summary>
    public class ChallengeItem
    {

        #region Class Members declarations
        private string _info;
        private string _type;

        #endregion Class Members declarations

        #region Class Members public

        /// <summary>
        /// ID for this challenge
        /// </summary>
        public int id { get; set; }
        public string statistic { get; set; }
        public double target { get; set; }
        /// <summary>
        /// Additional information
        /// </summary>
        public string info { get { return _info; } set { _info = value; } }
        /// <summary>
        /// GameCoreLogic uses type both as the localization key and as the splash name when a
        /// challenge completes.
        /// </summary>
        public string type { get { return _type; } set { _type = value; } }
        #endregion Class Members public

        #region Constructor

        /// <summary>
        /// info and type start empty, while statistic stays null.
        /// </summary>
        public ChallengeItem()
        {
            _info = string.Empty;
            _type = string.Empty;
        }

        /// <summary>
        /// Constructor that fills the values
        /// </summary>
        public ChallengeItem(int idInt, string statString, double targetDouble, string informationString, string typeString)
        {
            id = idInt;
            statistic = statString;
            target = targetDouble;
            info = informationString;
            type = typeString;
        }
        #endregion Constructor
    }
}
