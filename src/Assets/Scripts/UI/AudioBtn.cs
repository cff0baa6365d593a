/*
 * Audio on/off button. On Awake it picks its sprite from a stored volume preference. Each click
 * flips the flag, swaps the sprite and passes the new state to EventContainer.
 */
using UnityEngine;
using DraraLix.Core;
using UnityEngine.UI;

public class AudioBtn : MonoBehaviour {

	[SerializeField]
	private Button btn;

	[SerializeField]
	private Image btnImg;

	[SerializeField]
	private Sprite[] sprites;

	private bool audioOn = true;

	public bool AudioOn {
		get {
			return audioOn;
		}
	}
	public void Awake()
	{
		btn.onClick.AddListener(() => {
			OnAudioBtnClicked();
		});


		// Audio counts as on only when the stored value is exactly 1; when the key is missing, the
		// current listener volume is used as the default.
		audioOn = PlayerPrefs.GetFloat("asdkljasd", AudioListener.volume) == 1 ? true : false;
		if(audioOn)
		{
			btnImg.sprite = sprites[0];
		}else
		{
			btnImg.sprite = sprites[1];
		}

		AudioListener.volume = PlayerPrefs.GetFloat("asdkljasd", AudioListener.volume);
	}

	private void OnAudioBtnClicked()
	{
		audioOn = !audioOn;
		EventContainer.Instance.OnSoundChange(audioOn);

		if(audioOn)
		{
			btnImg.sprite = sprites[0];

		}else
		{
			btnImg.sprite = sprites[1];
		}
	}
}
