/*
 * Obstacle that calls Death on any tagged trigger. Sinking ignores the visual flag: it tweens down
 * to world Y −2.5, then unparents the object and returns it to ObjectManager.
 */
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public class ObstacleRotatorOfDeath : BaseObstacle {

    [SerializeField]
    private Ease sinkEasing;
    [SerializeField]
    private float sinkTime = 1f;

    public override void Initialize()
    {

    }

	public override void Sink(bool visually)
	{
        transform.DOMoveY(-2.5f, sinkTime, false).SetEase(sinkEasing).OnComplete(OnSinkTweenComplete);
	}

    private void OnSinkTweenComplete()
    {
        transform.parent = null;
        ObjectManager.Instance.Destroy(gameObject);
    }

	protected override void Triggered(Collider other)
	{
		Slippy.Instance.Death();
	}
		
}
