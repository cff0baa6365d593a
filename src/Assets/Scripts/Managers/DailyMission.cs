/*
 * Serializable, inspector-edited definition of one daily mission: display name, description and
 * their localization keys, the PlayerStat it tracks, whether it is session based, the amount that
 * completes it and the earned-cube reward. Every field is exposed through a read-only property.
 * DailyMissionController compares the tracked stat against CompletionAmount and pays RewardAmount
 * through the wallet when the goal is reached.
 */
using System;
using UnityEngine;

namespace DraraLix.Core
{
    [Serializable]
    public class DailyMission
    {
        #region Fields
        [SerializeField]
        private string missionName;

        [SerializeField, TextArea(1, 8)]
        private string missionDescription;

        [SerializeField]
        private string localizedNameKey;

        [SerializeField]
        private string localizedDescriptionKey;

        [SerializeField]
        private PlayerStat trackingStat;

        [SerializeField]
        private bool sessionBased;

        /// <summary>
        /// Goal for the tracked stat; reported progress is capped at this value, so a stat of 12
        /// against a goal of 10 shows as 10.
        /// </summary>
        [SerializeField]
        private int completionAmount;

        [SerializeField]
        private int rewardAmount;

        [SerializeField]
        private int progressionPopupThreshold;

        /// <summary>
        /// Defaults to true for new inspector entries; GetRandomMission picks among all entries
        /// regardless of this flag.
        /// </summary>
        [SerializeField]
        private bool available = true;
        #endregion

        #region Properties
        public string MissionName { get { return missionName; } }

        public string MissionDescription { get { return missionDescription; } }

        public int RewardAmount { get { return rewardAmount; } }

        public PlayerStat TrackingStat { get { return trackingStat; } }

        public int CompletionAmount { get { return completionAmount; } }

        public bool Available { get { return available; } }

        public bool SessionBased { get { return sessionBased; } }

        public string LocalizedNameKey { get { return localizedNameKey; } }

        public string LocalizedDescriptionKey { get { return localizedDescriptionKey; } }

        public int ProgressionPopupThreshold { get { return progressionPopupThreshold; } }

        #endregion Properties
    }
}
