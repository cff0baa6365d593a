/*
 * Scrolls the floor material's texture offset by the main camera's movement each frame: camera X
 * drives U and camera Z drives V.
 */
using UnityEngine;

public class FloorTileMover : MonoBehaviour {

    MeshRenderer render;
    [SerializeField]
    private float textureTiling = 5f;
    [SerializeField]
    private float floorSize = 30f;
    float offsetFactor;

    Vector3 lastCamPos;
    Vector3 camPosDelta;
    Vector2 uvOffset;


    private void Awake()
    {
        render = GetComponent<MeshRenderer>();
        uvOffset = render.material.mainTextureOffset;
        // Converts world units to UV units. With tiling 5 over a 30-unit floor, moving 6 units
        // shifts the offset by 6 × 5/30 = 1, which is one full texture repeat.
        offsetFactor = (1f / floorSize) * textureTiling;
    }

    private void Start()
    {
        lastCamPos = Camera.main.transform.position;
    }

    private void LateUpdate()
    {
        camPosDelta = Camera.main.transform.position - lastCamPos;
        lastCamPos = Camera.main.transform.position;

        //Offset
        uvOffset.x += camPosDelta.x * offsetFactor;
        uvOffset.y += camPosDelta.z * offsetFactor;
        render.material.SetTextureOffset("_MainTex", uvOffset);

    }

}
