/*
 * Holds a ScrollRect reference and a snap threshold for the Inspector; Start and Update have empty
 * bodies, so nothing runs each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollZone : MonoBehaviour {

    [SerializeField] private ScrollRect scroll;
    [SerializeField] private float snapThreshold = 0.5f;

    private bool snapping;
    private bool dragging;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
