using UnityEngine;

/// <summary>
/// Notifies listeners that the game is restarted.
/// </summary>
public class RestartManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can reach it only from their own Awake if this one has
    /// already run, or from Start onwards.
    /// </summary>
    public static RestartManager Instance;

    public System.Action OnRestart;

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Restarts game by invoking OnRestart.
    /// </summary>
    public void RestartGame()
    {
        // With no listener subscribed, a restart does nothing.
        if (OnRestart != null)
        {
            OnRestart();
        }
    }
}
