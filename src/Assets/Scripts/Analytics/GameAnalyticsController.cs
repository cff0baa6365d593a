// Stands in for the analytics service (GameAnalytics), which is not rebuilt here:
// each game event is written to the log instead of being sent.
using UnityEngine;

public class GameAnalyticsController : MonoBehaviour
{
    public static GameAnalyticsController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void LogCustomEvent(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }

    public void LogCustomEvent(string eventName, float value)
    {
        Debug.Log("Analytics event: " + eventName + " (" + value + ")");
    }

    public void LogTransaction(string currency, decimal price, string itemType, string itemId, string cartType)
    {
        Debug.Log("Analytics transaction: " + itemType + " " + itemId + " for " + price + " " + currency + " in " + cartType);
    }
}
