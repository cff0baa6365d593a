using UnityEngine;

public class ScrollOffsetTest : MonoBehaviour
{
    public Renderer rend;

    public float scrollSpeed = 0.5f;

	// Use this for initialization
	void Start ()
    {
        rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The offset comes from Time.time, so the texture scrolls scrollSpeed units per second
        // regardless of frame rate.
        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
	}
}
