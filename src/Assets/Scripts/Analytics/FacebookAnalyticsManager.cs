/*
 * Registers itself as the static Instance in Awake and calls ActivateApp there and again whenever
 * the application resumes from pause. The logging methods take event names, purchase details and
 * currency spends from callers.
 */
using UnityEngine;

public class FacebookAnalyticsManager : MonoBehaviour
{
    public static FacebookAnalyticsManager Instance;

    private void Awake()
    {
        Instance = this;

        ActivateApp();
    }
    void ActivateApp()
    {
    }

    private void OnFacebookInitialized()
    {

        Debug.Log("Facebook initialized! - Activating app..");
        LogEvent("Game Started");
    }

    private void OnApplicationPause(bool pause)
    {
        // Only a resume (pause is false) re-runs ActivateApp; going into pause does nothing here.
        if (!pause)
        {
            ActivateApp();
        }
    }

    public void LogEvent(string eventName)
    {
    }

    public void LogEvent(string eventName, string paramName, float? sumValue = null)
    {
    }

    public void LogPurchase(decimal priceAmount, string priceCurrencyCode, string packageName)
    {
    }

    public void LogCreditsSpend(int goldAmount, string packageName)
    {
    }
}
