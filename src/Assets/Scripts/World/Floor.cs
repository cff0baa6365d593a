/*
 * A Player-tagged collider entering this trigger plays the descend death sound, then calls Death.
 */
using UnityEngine;

public class Floor : MonoBehaviour {

    public void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            //Stop Him!
            Slippy.Instance.AudioController.PlayDeathByDescendSound();
            Slippy.Instance.Death();
        }
    }
}
