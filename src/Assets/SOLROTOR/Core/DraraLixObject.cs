/*
 * MonoBehaviour base that sends destruction through ObjectManager, either at once or after a
 * delay. The delayed path keeps its coroutine handle so that DestroyMeNow can cancel it before
 * deactivating the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DraraLix.Core
{
	public abstract class DraraLixObject : MonoBehaviour
	{
		Coroutine destroyer;

		public virtual void Destroy(float delay)
		{
			// Unity cannot start a coroutine on an inactive object, so the delayed destroy is only
			// scheduled while the object is active.
			if(gameObject.activeInHierarchy)
				destroyer = StartCoroutine(DestroyLater(delay));
		}
		public virtual void Destroy()
		{
			ObjectManager.Instance.Destroy(this.gameObject);
		}

		IEnumerator DestroyLater(float delay)
		{
			yield return new WaitForSeconds(delay);
			ObjectManager.Instance.Destroy(this.gameObject);
		}

		public virtual void DestroyMeNow()
		{
			if(destroyer != null)
			{
				StopCoroutine(destroyer);
			}
			ObjectManager.Instance.Deactivate(this.gameObject);
		}
	}
}
