/*
 * Shows the in-game progress as current and max numbers and hides itself after showTime seconds,
 * using a UITweenerComponent for both transitions. Awake hides the panel, and the static Instance
 * refers to the last copy to wake.
 */
using System.Collections;
using DraraLix.Core;
using UnityEngine;
using UnityEngine.UI;

public class UIInGameProgressionMenu : MonoBehaviour
{

    public static UIInGameProgressionMenu Instance;


    [SerializeField] private Text currentProgress;
    [SerializeField] private Text maxProgress;

    [SerializeField] private UITweenerComponent transitions;

    [SerializeField] private float showTime = 2;

    void Awake()
    {
        Instance = this;

        Hide();
    }

    public void Show(int current, int max)
    {
        Setup(current, max);

        transitions.ActivateTransition(true);

        // Restarting the timer makes a repeated Show extend the display: calls at 0 s and 1.5 s
        // with showTime 2 hide at 3.5 s, not 2 s.
        StopAllCoroutines();
        StartCoroutine(cHide(showTime));
    }

    public void Hide()
    {
        transitions.ActivateTransition(false);
    }

    private void Setup(int current, int max)
    {
        currentProgress.text = current.ToString();
        maxProgress.text = max.ToString();
    }

    private IEnumerator cHide(float delay)
    {
        yield return new WaitForSeconds(delay);
        Hide();
    }
}
