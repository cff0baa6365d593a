/*
 * Raises OnClicked when Unity reports a mouse press on this object's collider, as long as
 * something has subscribed.
 */
using System;
using UnityEngine;

public class OnClickEventHandler : MonoBehaviour {

	public Action OnClicked;

	public void OnMouseDown()
	{
		if(OnClicked != null)
		{
			OnClicked();
		}
	}
}
