/*
 * Represents one language entry. Setup gives it a label, a language index and its owning panel,
 * and SelectLanguage reports itself to that panel, switches the localization by index and shows
 * its checkmark.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraraLix.Core
{
	public class UILocalizationButton : MonoBehaviour
	{
		[SerializeField] private Text textField;
		[SerializeField] private Image checkmarkImg;

		private UILanguagePanel languagePanel;
		private int languageIndex;

		public void Setup(SystemLanguage language, int languageIndex, UILanguagePanel languagePanel)
		{
			this.languageIndex = languageIndex;
			textField.text = language.ToString();
			this.languagePanel = languagePanel;
		}

		public void SelectLanguage()
		{
			// Setup must have run first, or languagePanel is null here.
			languagePanel.SetCurrentButton(this);
			LocalizationController.Instance.ChangeLocalization(languageIndex);
			checkmarkImg.enabled = true;
		}

		public void DeselectLanguage()
		{
			checkmarkImg.enabled = false;
		}
	}
}
