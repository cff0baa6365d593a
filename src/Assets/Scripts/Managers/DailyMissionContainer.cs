/*
 * Holds the inspector-configured daily missions and returns one by a stored index or at random,
 * handing back the random index so the caller can persist it.
 */
using UnityEngine;

namespace DraraLix.Core
{
    public class DailyMissionContainer : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private DailyMission[] dailyMissions;
        #endregion

        #region Public methods

        public DailyMission GetMission(int index)
        {
            return dailyMissions[index];
        }

        public DailyMission GetRandomMission(out int rndIndex)
        {
            // Integer Range excludes the maximum, giving 0 to Length-1; with an empty array it
            // returns 0 and the indexing below throws.
            rndIndex = UnityEngine.Random.Range(0, dailyMissions.Length);
            return dailyMissions[rndIndex];
        }

        #endregion
    }
}
