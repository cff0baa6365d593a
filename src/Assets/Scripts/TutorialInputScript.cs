/*
 * A component whose per-frame Update has no body, so it does nothing.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class TutorialInputScript : MonoBehaviour {

        public void Update () {
            
        }
    }
}
