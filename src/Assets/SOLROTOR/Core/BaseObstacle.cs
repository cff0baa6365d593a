/*
 * Base for obstacles that listen to several trigger colliders at once. While enabled, each
 * CollisionHandler in the array forwards its trigger entries to TriggerEnter. Only colliders
 * carrying triggerTag reach the subclass's Triggered.
 */
using UnityEngine;
using DraraLix.Core;

public abstract class BaseObstacle : DraraLixObject {
 
	[SerializeField]
	private CollisionHandler[] collisions;
	[SerializeField]
	private string triggerTag;

    protected virtual void OnEnable()
    {
		for (int a = 0; a < collisions.Length; a++)
        {
			collisions[a].TriggerEnter += TriggerEnter;
        }
	}

	protected virtual void OnDisable()
	{
		for(int a = 0; a < collisions.Length; a++)
        {
			collisions[a].TriggerEnter -= TriggerEnter;
        }
	}

	protected virtual void TriggerEnter(Collider other)
	{
		if(other.CompareTag(triggerTag))
		{
			Triggered(other);
		}
	}

	protected abstract void Triggered(Collider other);
    public abstract void Initialize();
    public abstract void Sink(bool visually);
    public void DestroyImmediately()
	{
		// The pool call is skipped when the object is already inactive in the hierarchy.
		if(gameObject.activeInHierarchy)
			ObjectManager.Instance.Destroy(gameObject);
	}
}
