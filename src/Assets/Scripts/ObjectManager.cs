/*
 * Pools GameObjects so that spawning reuses a deactivated instance instead of creating a new one.
 * Instantiate searches InactiveObjects for an object whose name matches the given name, or the
 * prefab's name when none is given. A match moves to ActiveObjects and is reactivated; with no
 * match, the prefab is cloned and the clone is tracked. The Destroy, Deactivate and DestroyNow
 * methods do the reverse: they make rigidbodies kinematic, move the object to InactiveObjects and
 * deactivate it. The timed Destroy defers this through a coroutine recorded in Destroyers.
 * Matching is by name, so a pooled object must keep the name given when it was created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DraraLix.Core
{
    public class ObjectManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first ObjectManager to run Awake; a later one removes its own component and
        /// leaves this reference unchanged.
        /// </summary>
        public static ObjectManager Instance;
        public List<GameObject> ActiveObjects;
        public List<GameObject> InactiveObjects;
        /// <summary>
        /// Maps an object waiting on a timed Destroy to its coroutine, so a repeated timed request
        /// for the same tracked object does not start another.
        /// </summary>
        public Dictionary<GameObject, Coroutine> Destroyers;

        /// <summary>
        /// Buffer for inactive objects to avoid instantiate overhead 
        /// </summary>
        private const int MaxInactiveObjects = 128;
        private float timer;

        public void Awake()
        {
            if (!Instance)
            {
                Instance = this;
            }
            else
            {
                Destroy(this);
            }

            // Created here rather than at the field, so a timed Destroy must come after Awake.
            Destroyers = new Dictionary<GameObject, Coroutine>();
        }

        public GameObject Instantiate(GameObject gameObject)
        {
            // Uses the prefab's own position and rotation, a non-kinematic request and an empty
            // name, so the pool key is the prefab's name.
            return Instantiate(gameObject, gameObject.transform.position, gameObject.transform.rotation, false);
        }

        public GameObject Instantiate(GameObject gameObject, Vector3 position)
        {
            return Instantiate(gameObject, position, gameObject.transform.rotation, false);
        }

        public GameObject Instantiate(GameObject gameObject, Vector3 position, Quaternion rotation, bool isKinematic, string name = "")
        {
            // An empty name makes the prefab's name the pool key; e.g. spawning a prefab called
            // "Coin" with no name first looks for an inactive object called "Coin".
            GameObject tempGo = ListContainsName(ref InactiveObjects, name == string.Empty ? gameObject.name : name);

            if (tempGo)
            {
                InactiveObjects.Remove(tempGo);
                ActiveObjects.Add(tempGo);
                tempGo.transform.position = position;
                tempGo.transform.rotation = rotation;
                tempGo.SetActive(true);
                // A reused object's rigidbody was made kinematic when it was pooled. It becomes
                // dynamic again only when isKinematic is false and otherwise stays kinematic.
                if (tempGo.GetComponent<Rigidbody>() && !isKinematic)
                {
                    tempGo.GetComponent<Rigidbody>().isKinematic = false;
                }
                return tempGo;
            }
            else
            {
                // With three arguments no overload of this class applies, so this resolves to the
                // inherited Object.Instantiate and is not a recursive call.
                GameObject newObj = Instantiate(gameObject, position, rotation);
                if (newObj != null)
                {
                    // Unity names a clone with a "(Clone)" suffix, which would never match the
                    // pool key in ListContainsName, so the name is overwritten here.
                    newObj.name = name == string.Empty ? gameObject.name : name;
                    ActiveObjects.Add(newObj);
                }

                return newObj;
            }
        }

        //--------------------------------------------- Destroy
        public bool Destroy(ref GameObject gameObjectInstance)
        {
            // Returns false and changes nothing when the object is not in ActiveObjects, e.g. when
            // it is already pooled. Unlike the other forms, it leaves velocities unchanged and
            // does not check MaxInactiveObjects.
            for (int i = 0; i < ActiveObjects.Count; i++)
            {
                if (ActiveObjects[i] == gameObjectInstance)
                {
                    if (gameObjectInstance.GetComponent<Rigidbody>() && !gameObjectInstance.GetComponent<Rigidbody>().isKinematic)
                    {
                        gameObjectInstance.GetComponent<Rigidbody>().isKinematic = true;
                    }
                    // The method returns right after the removal, so the loop never continues over
                    // the shortened list.
                    ActiveObjects.Remove(gameObjectInstance);
                    InactiveObjects.Add(gameObjectInstance);
                    gameObjectInstance.SetActive(false);
                    return true;
                }
            }

            return false;
        }

        // with timer
        public bool Destroy(GameObject gameObjectInstance, float timer)
        {
            for (int i = 0; i < ActiveObjects.Count; i++)
            {
                if (ActiveObjects[i] == gameObjectInstance)
                {
                    // The object leaves ActiveObjects at once but stays active until the delay
                    // ends. Because it is no longer in ActiveObjects, a second timed call for it
                    // returns false before reaching the Destroyers check.
                    ActiveObjects.Remove(gameObjectInstance);
                    if (!Destroyers.ContainsKey(gameObjectInstance))
                    {
                        Destroyers.Add(gameObjectInstance, StartCoroutine(DestroyLater(gameObjectInstance, timer)));
                    }
                    return true;
                }
            }

            return false;
        }

        IEnumerator DestroyLater(GameObject objectInstance, float delay)
        {
            // The delay is in scaled seconds, because WaitForSeconds follows Time.timeScale.
            yield return new WaitForSeconds(delay);
            Destroyers.Remove(objectInstance);

            // If Unity destroyed the object during the wait, Unity's null comparison is true and
            // the object is not pooled.
            if (objectInstance == null)
            {
                StopCoroutine("DestroyLater");
            }
            else
            {
                // Caps the pool at MaxInactiveObjects. When it already holds 128 entries, the
                // oldest one at index 0 is destroyed before the new one is added, so the count
                // stays at 128.
                if (InactiveObjects.Count >= MaxInactiveObjects)
                {
                    Object.Destroy(InactiveObjects[0]);
                    InactiveObjects.RemoveAt(0);
                }
                // Velocities are cleared before the body goes kinematic, so a reused object does
                // not resume its old motion when Instantiate makes it dynamic again.
                if (objectInstance.GetComponent<Rigidbody>() && !objectInstance.GetComponent<Rigidbody>().isKinematic)
                {
                    objectInstance.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    objectInstance.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                    objectInstance.GetComponent<Rigidbody>().isKinematic = true;
                }
                InactiveObjects.Add(objectInstance);
                objectInstance.SetActive(false);
            }
        }


        public void Deactivate(GameObject objectInstance) {
            // Accepts any object, tracked or not, and applies the same cap and rigidbody reset as
            // the timed path.
            if (InactiveObjects.Count >= MaxInactiveObjects) {
                Object.Destroy(InactiveObjects[0]);
                InactiveObjects.RemoveAt(0);
            }
            if (objectInstance.GetComponent<Rigidbody>() && !objectInstance.GetComponent<Rigidbody>().isKinematic) {
                objectInstance.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objectInstance.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                objectInstance.GetComponent<Rigidbody>().isKinematic = true;
            }
            ActiveObjects.Remove(objectInstance);
            // The Contains check keeps an object that is already pooled from being listed twice.
            if (!InactiveObjects.Contains(objectInstance))
                InactiveObjects.Add(objectInstance);
            objectInstance.SetActive(false);
        }
        
        /// Destroys gameobject now.
        public void DestroyNow(GameObject objectInstance) {
            // Follows exactly the same steps as Deactivate: it pools and deactivates the object
            // rather than destroying it.
            if (InactiveObjects.Count >= MaxInactiveObjects) {
                Object.Destroy(InactiveObjects[0]);
                InactiveObjects.RemoveAt(0);
            }
            if (objectInstance.GetComponent<Rigidbody>() && !objectInstance.GetComponent<Rigidbody>().isKinematic) {
                objectInstance.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objectInstance.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                objectInstance.GetComponent<Rigidbody>().isKinematic = true;
            }
            ActiveObjects.Remove(objectInstance);
            if (!InactiveObjects.Contains(objectInstance))
                InactiveObjects.Add(objectInstance);
            objectInstance.SetActive(false);
        }

        /// Destroys gameobject using name
        public void Destroy(string gameObjectName) {
            // Only the first active object with that exact name is pooled. If none matches, a
            // message is logged and nothing changes.
            for (int i = 0; i < ActiveObjects.Count; i++) {
                if (ActiveObjects[i].name == gameObjectName) {
                    GameObject gameObjectInstance = ActiveObjects[i];
                    if (InactiveObjects.Count >= MaxInactiveObjects) {
                        Object.Destroy(InactiveObjects[0]);
                        InactiveObjects.RemoveAt(0);
                    }
                    if (gameObjectInstance.GetComponent<Rigidbody>() && !gameObjectInstance.GetComponent<Rigidbody>().isKinematic) {
                        gameObjectInstance.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        gameObjectInstance.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                        gameObjectInstance.GetComponent<Rigidbody>().isKinematic = true;
                    }
                    ActiveObjects.Remove(gameObjectInstance);
                    InactiveObjects.Add(gameObjectInstance);
                    gameObjectInstance.SetActive(false);
                    return;
                }
            }
            Debug.Log("Didn't find the GameObject, So I could not destroy it, Fix me/it :" + gameObjectName);
        }

        /// Destroys gameobject using GameObject reference
        public void Destroy(GameObject objectInstance) {
            // Compares by reference against ActiveObjects. An untracked object is only logged and
            // stays active.
            for (int i = 0; i < ActiveObjects.Count; i++) {
                if (ActiveObjects[i] == objectInstance) {
                    GameObject gameObjectInstance = ActiveObjects[i];
                    if (InactiveObjects.Count >= MaxInactiveObjects) {
                        Object.Destroy(InactiveObjects[0]);
                        InactiveObjects.RemoveAt(0);
                    }
                    if (gameObjectInstance.GetComponent<Rigidbody>() && !gameObjectInstance.GetComponent<Rigidbody>().isKinematic) {
                        gameObjectInstance.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        gameObjectInstance.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                        gameObjectInstance.GetComponent<Rigidbody>().isKinematic = true;
                    }
                    ActiveObjects.Remove(gameObjectInstance);
                    InactiveObjects.Add(gameObjectInstance);
                    gameObjectInstance.SetActive(false);
                    return;
                }
            }
            Debug.Log("Didn't find the GameObject, So I could not destroy it, Fix me/it :" + objectInstance);
        }

        /// <summary>
        /// Returns the first entry with exactly this name, or null when none matches; the cost
        /// grows with the pool size.
        /// </summary>
        private static GameObject ListContainsName(ref List<GameObject> list, string name) {
            foreach (GameObject gameObject in list) {
                if (gameObject.name == name) return gameObject;
            }
            return null;
        }
    }
}
