/*
 * Caps the target frame rate at 60 and keeps this GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroyMeOnLoad : MonoBehaviour
{
    #region Unity methods

    private void Awake()
    {
		Application.targetFrameRate = 60;

		DontDestroyOnLoad(gameObject);
    }
    #endregion
}
