/*
 * Chooses a language at startup, loads its JSON file from streaming assets asynchronously and
 * fills a key-to-text dictionary that GetLocalizedValue reads. On first startup the system
 * language is used; later the saved language index is used. A language missing from
 * supportedLanguages falls back to the English file. When the coroutine finishes, DataLoaded is
 * set and OnLocalizationDataLoaded reports success or failure, which is how UI texts learn they
 * can read values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DraraLix.Core
{
    public class LocalizationController : MonoBehaviour
    {
        public static LocalizationController Instance;

        #region Fields
        [SerializeField]
        private SystemLanguage[] supportedLanguages;

        private Dictionary<string, string> localizedText;

        private bool firstStartup;

        private bool dataLoaded = false;

        private int currentLanguageIndex = 0;

        string missingTextString = "Localized text not found!";
        #endregion

        #region Properties

        public SystemLanguage[] SupportedLanguages { get => supportedLanguages; private set => supportedLanguages = value; }

        public int CurrentLanguageIndex { get => currentLanguageIndex; private set => currentLanguageIndex = value; }

        public bool DataLoaded { get => dataLoaded; }

        #endregion
        private void Awake()
        {
            Instance = this;

            // PlayerPrefs returns the default 1 when the key was never written, so a fresh install
            // counts as first startup until the flag is set to 0 below.
            firstStartup = PlayerPrefs.GetInt("BTRNIYHBTR", 1) == 1 ? true : false;

            // Depends on EventContainer's Awake having run first, otherwise Instance is null here.
            EventContainer.Instance.FirstTimePlaying = firstStartup;

            CurrentLanguageIndex = PlayerPrefs.GetInt("GFDBTNG", 0);

            if (firstStartup)
            {
                // SupportsLanguage sets CurrentLanguageIndex as a side effect when the system
                // language is found; if it is not found, the index keeps the saved value (0 by
                // default) while the English file is loaded. Example: system German with supported
                // [English, French] keeps index 0 and loads localization_English.json.
                ChangeLocalization(ObtainSystemLanguage());
                PlayerPrefs.SetInt("GFDBTNG", CurrentLanguageIndex);

                // Reset the PlayerPrefs to not first time playing.
                PlayerPrefs.SetInt("BTRNIYHBTR", 0);
            }
            else
            {
                // Valid data, but since this could have been changed by the app owner
                // We reload the data in case updates hav been made.
                ChangeLocalization(CurrentLanguageIndex);
            }

        }

        /// <summary>
        /// Changes localization depending on index value being passed in.
        /// </summary>
        /// <param name="index"></param>
        public void ChangeLocalization(int index)
        {
            // An index outside supportedLanguages throws. SupportsLanguage then sets
            // CurrentLanguageIndex to the first entry matching that language.
            ChangeLocalization(SupportedLanguages[index]);
            PlayerPrefs.SetInt("GFDBTNG", index);
        }

        /// <summary>
        /// Returns the localized value of a string.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetLocalizedValue(string key)
        {
            // Lookups before the coroutine finishes, or with an unknown key, return the fixed
            // missing-text string; a null key makes ContainsKey throw.
            string result = missingTextString;
            if (localizedText.ContainsKey(key))
            {
                result = localizedText[key];
            }

            return result;
        }


        #region Private methods
        private void ChangeLocalization(SystemLanguage targetLanguage)
        {
            // Builds names like localization_French.json from the SystemLanguage enum name, and
            // localization_English.json for unsupported languages.
            string fileName = "localization_";
            if (SupportsLanguage(targetLanguage))
            {
                fileName += targetLanguage.ToString();
            }
            else
            {
                fileName += "English";
            }
            fileName += ".json";

            LoadLocalizedText(fileName);
        }

        private SystemLanguage ObtainSystemLanguage()
        {
            return Application.systemLanguage;
        }

        private bool SupportsLanguage(SystemLanguage target)
        {

            // Linear scan where the first matching entry wins, so a language listed twice always
            // resolves to its earlier index.
            for (int i = 0; i < SupportedLanguages.Length; i++)
            {
                if(SupportedLanguages[i] == target)
                {
                    CurrentLanguageIndex = i;
                    return true;
                }
            }
            return false;
        }

        private void LoadLocalizedText(string jsonFileName)
        {
            // A fresh empty dictionary replaces the old one immediately, so lookups return the
            // missing-text string until the new file is parsed.
            localizedText = new Dictionary<string, string>();

            // WWW is used because it can read paths on platforms where streaming assets sit inside
            // the application package rather than on the file system.
            string path = System.IO.Path.Combine(Application.streamingAssetsPath, jsonFileName);
            StartCoroutine(GetMobileLocalFile(path));
        }
        private void LoadJSONDataFromFile(string jsonData)
        {

            // Parses into LocalizationData, so the JSON must have the shape
            // {"localizedItems":[{"key":..,"value":..}]}.
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(jsonData);

            localizedText.Clear();

            for (int i = 0; i < loadedData.LocalizedItems.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key, which stops parsing before dataLoaded
                // is set and before listeners are notified.
                localizedText.Add(loadedData.LocalizedItems[i].Key, loadedData.LocalizedItems[i].Value);
            }
            dataLoaded = true;

            // Notify listeners
            if(EventContainer.Instance.OnLocalizationDataLoaded != null)
            EventContainer.Instance.OnLocalizationDataLoaded(dataLoaded);
        }

        private IEnumerator GetMobileLocalFile(string path)
        {
            WWW localFile = new WWW(path);
            yield return localFile;

            // An empty response, including a failed request, is treated as failure and listeners
            // receive false.
            if (!string.IsNullOrEmpty(localFile.text))
            {
                LoadJSONDataFromFile(localFile.text);
            }
            else
            {
                dataLoaded = false;
                if(EventContainer.Instance.OnLocalizationDataLoaded != null)
                EventContainer.Instance.OnLocalizationDataLoaded(dataLoaded);
            }
        }

        #endregion
    }
}
