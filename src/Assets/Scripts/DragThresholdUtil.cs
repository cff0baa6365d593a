using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{
    [SerializeField] private EventSystem currentEventSystem;
    /* sets the event system drag threshold based screen DPI
	 * allows uniform touchscreen dragging between different devices
	 */
    public void Start()
    {
        int defaultThreshold = currentEventSystem.pixelDragThreshold;
        // Scales by dpi/160 and never drops below the default: 10 px at 320 dpi becomes 20, and a
        // dpi of 0 keeps 10.
        currentEventSystem.pixelDragThreshold =
            Mathf.Max(defaultThreshold,
                     (int)(defaultThreshold * Screen.dpi / 160f));
    }
}
