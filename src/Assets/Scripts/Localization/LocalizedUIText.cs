/*
 * Fills a UI Text with the localized string for its key. Awake subscribes to the loaded event and
 * also applies the text at once if loading already finished, so the text is set whether this
 * component wakes before or after the data arrives.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DraraLix.Core
{
    public class LocalizedUIText : MonoBehaviour
    {
        #region Fields 
        [SerializeField]
        private Text uiText;
        [SerializeField]
        private string localizationKey; 
        #endregion

        #region MonoBehaviour methods
        void Awake()
        {
            // EventContainer.Instance must already be set, so EventContainer's Awake has to run
            // before this one.
            EventContainer.Instance.OnLocalizationDataLoaded += LocalizationDataLoaded;
            if (LocalizationController.Instance != null && LocalizationController.Instance.DataLoaded)
                LocalizationDataLoaded(true);
        }

        private void LocalizationDataLoaded(bool success)
        {
            // A failed load leaves whatever text the component had in the editor.
            if (success)
            {
                uiText.text = LocalizationController.Instance.GetLocalizedValue(localizationKey);
            }
        }
        #endregion
    }
}
