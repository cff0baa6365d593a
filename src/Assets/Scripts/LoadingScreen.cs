/*
 * Shows a loading panel whose image spins while loading is on. Awake hides the panel at start, and
 * the static Instance lets other code call SetLoading, which switches the spin and the panel
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Image loadingImg;
    private bool load;

    [SerializeField] private float rotationSpeed = 10f;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        SetLoading(false);
    }

    private void OnEnable()
    {
        loadingImg.rectTransform.localEulerAngles = Vector3.zero;
    }

    void Update()
    {
        if (load)
        {
            RectTransform rect = loadingImg.rectTransform;
            // A negative z angle turns the image clockwise. Scaling by deltaTime makes
            // rotationSpeed a rate in degrees per second, so a speed of 10 adds up to 10 degrees
            // over one second of frames.
            rect.localRotation *= Quaternion.Euler(0, 0, -rotationSpeed * Time.deltaTime);
        }
    }

    public void SetLoading(bool value)
    {
        load = value;
        loadingPanel.SetActive(load);
    }
}
