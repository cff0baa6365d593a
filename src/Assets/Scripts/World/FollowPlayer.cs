/*
 * Each LateUpdate, copies the Slippy instance's X and Z onto this object while keeping its own
 * height.
 */
using UnityEngine;
using DraraLix.Core;

public class FollowPlayer : MonoBehaviour {

    public void LateUpdate()
    {
        if(Slippy.Instance != null)
        {
            transform.position = new Vector3(Slippy.Instance.transform.position.x, transform.position.y, Slippy.Instance.transform.position.z);
        }
    }
}
