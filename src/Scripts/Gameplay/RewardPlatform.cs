/*
 * Reparents this object under the transform passed to Setup.
 */
using UnityEngine;

public class RewardPlatform : MonoBehaviour {

    [SerializeField]
    private MeshRenderer render;

    public void Setup(int skinIndex, Transform parent) {

        transform.SetParent(parent);
    }
}
