/*
 * Moves the tutorial state one enum step forward and reports the new state through
 * OnTutorialStateComplete.
 */
using UnityEngine;

namespace DraraLix.Tutorial
{
    public class TutorialController : MonoBehaviour
    {
        public System.Action<TutorialState> OnTutorialStateComplete;
        private TutorialState tutorialState;

        public void TutorialStateComplete()
        {
            tutorialState++;
            OnTutorialStateComplete.Invoke(tutorialState);
        }
    }
}
