/*
 * UI button that pulses its scale between its starting size and 0.7 forever. When clicked, it asks
 * UIController to show the Reward panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DraraLix.Core;

public class UnlockSkinBtn : MonoBehaviour {

	[SerializeField]
	private Button btn;
	private RectTransform rectT;

	[SerializeField]
	private Ease moveEase;
	[SerializeField]
	private float moveDuration = 0.2f;

	public void Awake()
	{
		btn.onClick.AddListener(()=> {
			OnClick();
		});

		rectT = GetComponent<RectTransform>();
	}

	public void Start()
	{
		// Relies on Awake having cached rectT. DOScale with one float scales all three axes toward
		// 0.7, then yoyo-loops back.
		rectT.DOScale(0.7f, moveDuration).SetEase(moveEase).SetLoops(-1, LoopType.Yoyo);
	}

	public void OnClick()
	{
		UIController.Instance.ShowPanel(DraraLix.Core.GameState.Reward);
	}

	IEnumerator DelayedRestart(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		UIController.Instance.ShowPanel(GameState.GameOver);
		gameObject.SetActive(false);
	}
		
}
