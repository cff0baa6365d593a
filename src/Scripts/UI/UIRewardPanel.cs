/*
 * Drives the reward panel. Show listens for newly applied texture skins and remembers the skin in
 * use. A skin applied while in Reward state is recorded as unlocked and revealed with the text and
 * tween components. The back button reapplies the remembered skin and the apply button reapplies
 * the unlocked one, while Hide stops listening and tweens everything out.
 */
using UnityEngine;
using DraraLix.Core;

public class UIRewardPanel : UIPanel
{
	[SerializeField] private NewSkinUnlockTextComponent textComponents;
	[SerializeField] private TweenUIComponent[] tweenComponents;
	[SerializeField] private AudioComponent giftSequenceAudio;

	private TextureSkin currentSkin;
	private TextureSkin unlockedSkin;

	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void Show()
	{
		base.Show();

		SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkinApplied;
		currentSkin = SkinManager.Instance.GetCurrentTextureSkin();
		giftSequenceAudio.PlayClip();
	}

	public override void Hide()
	{
		base.Hide();

		SkinManager.Instance.OnNewTextureSkinApplied -= OnNewSkinApplied;
		HideTweenComponents();
		textComponents.Hide();
	}

	void OnNewSkinApplied(TextureSkin newSkin)
	{
		// Skins applied outside the Reward state, such as by other screens, are ignored.
		if (EventContainer.Instance.CurrentState == GameState.Reward)
		{
			unlockedSkin = newSkin;
			textComponents.Show();
			ShowTweenComponents();
		}
	}

	public void OnBackButtonClicked()
	{
		SkinManager.Instance.ApplyTextureSkin(currentSkin.ListId);
	}

	public void OnApplyClicked()
	{
		// Needs a skin to have arrived through OnNewSkinApplied first; before that unlockedSkin is
		// null.
		SkinManager.Instance.ApplyTextureSkin(unlockedSkin.ListId);
	}
	
	void ShowTweenComponents()
	{
		for (int i = 0; i < tweenComponents.Length; i++)
		{
			tweenComponents[i].TweenIn();
		}
	}

	void HideTweenComponents()
	{
		for (int i = 0; i < tweenComponents.Length; i++)
		{
			tweenComponents[i].TweenOut();
		}
	}
}
