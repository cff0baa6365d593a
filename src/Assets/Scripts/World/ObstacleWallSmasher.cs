/*
 * Two walls start initWallPosOffset above and below the pivot and slide to gapSize from it. After
 * that they loop forever: each waits smashDelay, closes on the pivot, then reopens. Both initial
 * tweens call OnInitDone, so OpenAndClose runs twice; the second run kills the first run's
 * sequences and builds new ones. Sinking rewinds both sequences and returns the object to
 * ObjectManager, and any tagged trigger calls Death.
 */
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public class ObstacleWallSmasher : BaseObstacle
{

    [SerializeField]
    private float gapSize = 1;
    [SerializeField]
    private float closeDuration = 0.5f;
    [SerializeField]
    private float openDuration = 0.5f;
    [SerializeField]
    private float smashDelay = 0.5f;
    [SerializeField]
    private float initWallPosOffset = 7f;

    [SerializeField]
    private GameObject topWall;
    [SerializeField]
    private GameObject bottomWall;

    [SerializeField]
    private Ease initTweenEase;
    [SerializeField]
    private float initTweenDuration;

    [SerializeField]
    private Ease closeTweenEase;
    [SerializeField]
    private Ease openTweenEase;

    private Sequence topWallTweener;
    private Sequence bottomWallTweener;

    public void Setup(float closeDuration = 0.5f, float openDuration = 0.5f, float smashDelay = 0.5f)
    {
        topWall.transform.position = new Vector3(transform.position.x , transform.position.y + initWallPosOffset, transform.position.z);
        bottomWall.transform.position = new Vector3(transform.position.x ,transform.position.y - initWallPosOffset, transform.position.z);

        // These parameters overwrite the serialized values, so calling Setup with no arguments
        // replaces the inspector values with 0.5.
        this.closeDuration = closeDuration;
        this.openDuration = openDuration;
        this.smashDelay = smashDelay;

        topWall.GetComponentInChildren<Renderer>().material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Obstacle;
        bottomWall.GetComponentInChildren<Renderer>().material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Obstacle;

        // With gapSize 1, the top wall settles one unit above the pivot and the bottom wall one
        // unit below, leaving a two-unit opening.
        topWall.transform.DOMoveY(transform.position.y + gapSize, initTweenDuration, false).SetEase(initTweenEase).OnComplete(OnInitDone);
        bottomWall.transform.DOMoveY(transform.position.y - gapSize, initTweenDuration, false).SetEase(initTweenEase).OnComplete(OnInitDone);
    }

    public override void Initialize()
    {
        Debug.LogError("Dont use me! Use Setup instead - an ugly fish");
    }

    private void OnInitDone()
    {
        OpenAndClose();
    }

    private void OpenAndClose()
    {
        if(topWallTweener != null || bottomWallTweener != null)
        {
            topWallTweener.Kill(true);
            bottomWallTweener.Kill(true);
        }

        topWallTweener = DOTween.Sequence();
        bottomWallTweener = DOTween.Sequence();
        
        // The delay sits inside the looped sequence, so every cycle waits before closing. With the
        // defaults, one cycle lasts 0.5 + 0.5 + 0.5 = 1.5 s.
        topWallTweener.Append(topWall.transform.DOMoveY(transform.position.y, closeDuration, false).SetEase(closeTweenEase).SetDelay(smashDelay));
        topWallTweener.Append(topWall.transform.DOMoveY(transform.position.y + gapSize, openDuration, false).SetEase(openTweenEase));
        topWallTweener.SetLoops(-1);

        bottomWallTweener.Append(bottomWall.transform.DOMoveY(transform.position.y, closeDuration, false).SetEase(closeTweenEase).SetDelay(smashDelay));
        bottomWallTweener.Append(bottomWall.transform.DOMoveY(transform.position.y - gapSize, openDuration, false).SetEase(openTweenEase));
        bottomWallTweener.SetLoops(-1);

        topWallTweener.Play();
        bottomWallTweener.Play();
    }

	public override void Sink(bool visually)
	{
        transform.parent = null;
        // Rewinding returns each wall to the position its sequence began from, before the object
        // is handed back.
        topWallTweener.Rewind(false);
        bottomWallTweener.Rewind(false);

        ObjectManager.Instance.Destroy(gameObject);
	}

	protected override void Triggered(Collider other)
	{
		Slippy.Instance.Death();
	}

}
