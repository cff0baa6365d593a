/*
 * The countdown starts only in Start, which Unity runs once per component. Re-enabling the same
 * instance therefore does not begin a new countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DraraLix.Core;

public class DestroyMe : MonoBehaviour
{
    [SerializeField]
    private float delayTime = 1f;

    //Destroys this object after X amout of seconds.

    public void Start()
    {
        StartCoroutine(Destroy());
    }

    private IEnumerator Destroy()
    {
        yield return new WaitForSeconds(delayTime);
        ObjectManager.Instance.Destroy(gameObject);
    }
}
