/*
 * Caches its BoxCollider and relays every trigger entry to the TriggerEnter subscribers;
 * BaseObstacle subscribes to several of these.
 */
using UnityEngine;
using System;

public class CollisionHandler : MonoBehaviour {

	private BoxCollider coll;
	public BoxCollider Coll {
		get {
			return coll;
		}
		private set {
			coll = value;
		}
	} 

	public Action<Collider> TriggerEnter;

	void Awake()
	{
		Coll = GetComponent<BoxCollider>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(TriggerEnter != null) {
			TriggerEnter(other);
		}

	}
}
