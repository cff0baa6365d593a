/*
 * Declares an empty MonoBehaviour that can be attached to a GameObject.
 */
using UnityEngine.Purchasing;
using UnityEngine;

public class ResetIAP : MonoBehaviour
{

}
