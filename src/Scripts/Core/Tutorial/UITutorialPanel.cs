/*
 * Tutorial overlay that, on a first play, pauses the game and asks for a tap once the panel's
 * forward transition has finished three times since the panel was last hidden. Start hooks
 * TransitionDoneForward to the inherited transition. The handler counts these events and shows the
 * tap prompt. Update turns a tap into GoBack plus a Slippy jump, and queues the next prompt until
 * the tutorial is done. On the third showing the tap prompt is replaced by a sliding corner finger
 * and the tutorial is marked complete. Hide restores the time scale and resets the per-showing
 * counter.
 */
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public class UITutorialPanel : UIPanel
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private RectTransform tapCornerGraphics;
    [SerializeField]
    private Vector2 cornerFingerTargetAnchorPos;
    [SerializeField]
    private Animator cornerAnim;

    /// <summary>
    /// Captured in Start so that every ShowCornerFinger restarts the slide from the same spot.
    /// </summary>
    private Vector2 initCornerFingerPosition;

    /// <summary>
    /// Never reset, so it counts showings across the session; the third showing completes the
    /// tutorial.
    /// </summary>
    private int shownCount;
    private int count;

    private bool actuallyShowing;

    protected override void Start()
    {
        base.Start();

        initCornerFingerPosition = tapCornerGraphics.anchoredPosition;

        if(EventContainer.Instance.FirstTimePlaying)
        {
            transition.TransitionDoneForward += TransitionDoneForward;
        }
    }

    private void TransitionDoneForward()
    {
        if(EventContainer.Instance.TutorialComplete)
        {
            return;
        }

        Debug.Log("Transition done");

        count++;

        // Example: the first and second events only raise count; the third activates the prompt
        // and freezes the game with timeScale 0.
        if(count >= 3)
        {
            anim.gameObject.SetActive(true);
            anim.SetBool("Tap", true);

            actuallyShowing = true;

            Time.timeScale = 0;

            shownCount++;

            if(shownCount >= 3)
            {
                anim.gameObject.SetActive(false);
                anim.SetBool("Tap", false);

                ShowCornerFinger();

                EventContainer.Instance.TutorialComplete = true;
                GameAnalyticsController.Instance.LogCustomEvent("TutorialComplete");
            }
        }
    }

    private void ShowCornerFinger()
    {
        tapCornerGraphics.anchoredPosition = initCornerFingerPosition;
        tapCornerGraphics.gameObject.SetActive(true);

        // SetUpdate(true) runs the tween on unscaled time; otherwise it would not move, because
        // timeScale is 0 at this point.
        tapCornerGraphics.DOAnchorPos(cornerFingerTargetAnchorPos, 0.25f, false).SetEase(Ease.OutSine).SetUpdate(true).OnComplete(OnCornerFingerComplete);
    }

    private void OnCornerFingerComplete()
    {
        cornerAnim.SetBool("Move", true);
    }

    protected override void Update()
    {
        base.Update();

        if(EventContainer.Instance.CurrentState == GameState.Tutorial)
        {
            if (actuallyShowing)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    UIController.Instance.GoBack();
                    Slippy.Instance.CanMove = true;
                    Slippy.Instance.Jump();

                    if (!EventContainer.Instance.TutorialComplete)
                    {
                        Slippy.Instance.DelayedShowTutorial(0.6f);
                    }
                }
            }
        }
    }

    public override void Hide()
    {
        base.Hide();

        Time.timeScale = 1;

        // Until the tutorial is complete the handler stays attached, so later showings keep
        // counting.
        if(EventContainer.Instance.TutorialComplete)
        {
            transition.TransitionDoneForward -= TransitionDoneForward;
        }

        actuallyShowing = false;
        count = 0;
        cornerAnim.gameObject.SetActive(false);
        anim.gameObject.SetActive(false);
    }
}
