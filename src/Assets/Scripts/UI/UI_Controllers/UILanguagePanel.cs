/*
 * Language picker that builds one button per supported language at Start and marks the current
 * language's button as selected. It remembers one button as current and deselects the previous one
 * when that changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraraLix.Core {
    public class UILanguagePanel : UIPanel {

        [SerializeField]
        private GameObject uiLanguageButtonPrefab;
        [SerializeField]
        private Transform contentParent;
        [SerializeField]
        private ScrollRect scrollRect;

        private UILocalizationButton currentButton;
        private SystemLanguage[] languages;

        protected override void Start() {
            base.Start();
            Setup();
        }

        public override void Show() {
            base.Show();
            // Scrolls so the current language is in view. With 5 languages and index 2, 1 - 2/4
            // gives 0.5, the middle; index 0 gives 1, the top.
            float scrollHeightNormalized = 1 - (float)LocalizationController.Instance.CurrentLanguageIndex / (languages.Length -1);
            
            scrollRect.verticalNormalizedPosition = scrollHeightNormalized;
        }

        private void Setup() {
            languages = LocalizationController.Instance.SupportedLanguages;

            for(int i=0; i<languages.Length; i++) {
                GameObject btnObj = Instantiate(uiLanguageButtonPrefab, contentParent, false);
                UILocalizationButton btn = btnObj.GetComponent<UILocalizationButton>();
                // Each button gets its language, its index and this panel.
                btn.Setup(languages[i], i, this);

                if(i == LocalizationController.Instance.CurrentLanguageIndex) {
                    btn.SelectLanguage();
                }
            }
        }

        public void SetCurrentButton(UILocalizationButton newButton) {
            // Deselecting the previous button keeps a single button selected.
            if(currentButton != null) {
                currentButton.DeselectLanguage();
            }

            currentButton = newButton;
        }
    }
}
