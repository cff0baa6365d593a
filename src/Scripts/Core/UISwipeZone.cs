/*
 * Carousel of 3D skin objects on a Rigidbody parent, driven by the velocity of a UI ScrollRect.
 * ShowSwipeObjects lays out or reuses one object per available skin along the (1, 0, −1) diagonal
 * and tweens to the current skin. LateUpdate copies scroll velocity to the parent along the same
 * diagonal and stops it at either end. Once input and scrolling have died down, it snaps to the
 * object nearest the world origin. MoveToIndex selects the centred object if it is unlocked and
 * reports its skin through OnCenteredObject. The drag handlers raise events, clear the selection
 * and track the dragging flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using DraraLix.Core;

public class UISwipeZone : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public System.Action OnDraggingBegin, OnDragging, OnDraggingEnd;
    public System.Action<TextureSkin> OnCenteredObject;

    [SerializeField]
    private UISwipeZoneObject swipeObjectPrefab;
    [SerializeField]
    private Rigidbody swipeParent;
    [SerializeField]
    private Vector3 spawnOffset;
    [SerializeField]
    private Vector3 spawnRotation;
    [SerializeField]
    private float distanceBetweenObjects = 1.5f;
    [SerializeField]
    private float swipeSpeed = 10;
    [SerializeField]
    private float inertiaTime = 1;
    [SerializeField]
    private float moveToIndexDuration = 0.25f;
    [SerializeField]
    private Ease moveToIndexEasing = Ease.OutSine;
    /// <summary>
    /// LateUpdate starts a snap once the scaled scroll speed (scrollX) falls below this.
    /// </summary>
    [SerializeField]
    private float snapThreshold = 0.5f;

    [SerializeField]
    private List<UISwipeZoneObject> swipeObjects = new List<UISwipeZoneObject>();

    [SerializeField]
    private ScrollRect scroll;

    private bool initialized = false;

    private Vector3 min;
    private Vector3 max;

    private Vector3 currentMousePos;
    private Vector3 prevMousePos;
    private Vector3 mouseVelocity;

    private float clampedPosXStart;
    private float clampedPosXEnd;
    private float clampedPosZEnd;
    private float clampedPosZStart;

    private float deltaX;

    private float scrollX;

    private bool mouseDown;
    private bool dragging;
    /// <summary>
    /// Set when a snap starts; pressing the pointer clears it so that the next release can snap
    /// again.
    /// </summary>
    private bool snapped;
    /// <summary>
    /// True while the MoveToIndex tween runs, which keeps LateUpdate from starting another snap.
    /// </summary>
    private bool movingToIndex;

    private int currentIndex;
    private float time;

    private Vector2 deltaToPercent;

    public Rigidbody SwipeTarget
    {
        get
        {
            return swipeParent;
        }
        private set
        {
            swipeParent = value;
        }
    }

    public List<UISwipeZoneObject> SwipeObjects
    {
        get
        {
            return swipeObjects;
        }
        private set
        {
            swipeObjects = value;
        }
    }

    public void Start()
    {
        min = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight / 2, 0));

        deltaToPercent = new Vector2(Screen.width / 100, Screen.height / 100);
    }

    private void LateUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            mouseDown = true;
            snapped = false;
        }
        else
        {
            mouseDown = false;
        }

        // Snaps only when scrolling is slow and no drag, press, finished snap or running tween is
        // in the way.
        if (Mathf.Abs(scrollX) < snapThreshold && dragging == false && mouseDown == false && snapped == false && movingToIndex == false)
        {
            CenterOnSwipeObject();
        }
        else
        {
            // ScrollRect velocity is in pixels per second; scaling by 0.01 and clamping turns 800
            // into 8 and 2000 into 15 world units per second.
            scrollX = scroll.velocity.x * 0.01f;

            scrollX = Mathf.Clamp(scrollX, -15, 15);

            // Moving +x and −z follows the spawn diagonal, so positive scroll brings lower-index
            // objects toward the centre.
            swipeParent.velocity = new Vector3(scrollX, 0, -scrollX);

            // These two bounds stop the parent once it is past x = 0 or below −29.9 and still
            // moving outward, then snap back to an object.
            if (swipeParent.position.x > 0)
            {
                if (swipeParent.velocity.x > 0)
                {
                    swipeParent.velocity = Vector2.zero;

                    if (snapped == false)
                    {
                        CenterOnSwipeObject();
                    }
                    return;
                }
            }

            if (swipeParent.position.x < -29.9f)
            {
                if (swipeParent.velocity.x < 0)
                {
                    swipeParent.velocity = Vector2.zero;

                    if (snapped == false)
                    {
                        CenterOnSwipeObject();
                    }
                }
            }
        }
    }

    public void ShowSwipeObjects(List<int> availableIndices, int currentSkin)
    {
        Debug.Log("Showing swipe objects");

        // The parent is put at the origin before spawning. This makes each object's world spawn
        // position its local offset once parented, and MoveToIndex later negates that offset.
        swipeParent.position = Vector3.zero;
        swipeParent.velocity = Vector2.zero;

        scrollX = 0;
        scroll.velocity = Vector2.zero;

        mouseDown = false;
        snapped = false;
        movingToIndex = false;
        dragging = false;

        if (!initialized)
        {
            Debug.Log("Not initialized");

            // Object i spawns at spawnOffset + (d, 0, −d)·i. With d = 1.5, object i = 2 sits 3
            // units right and 3 back from spawnOffset.
            for (int i = 0; i < availableIndices.Count; i++)
            {
                GameObject go = ObjectManager.Instance.Instantiate(swipeObjectPrefab.gameObject, (spawnOffset + (Vector3.right - Vector3.forward) * distanceBetweenObjects * i), Quaternion.Euler(spawnRotation), false, "SwipeObject");

                UISwipeZoneObject swipeObj = go.GetComponent<UISwipeZoneObject>();

                SwipeObjects.Add(swipeObj);

                swipeObj.Setup(availableIndices[i], swipeParent.transform);

                swipeObj.Deselect();
            }

            initialized = true;
        }
        else
        {
            Debug.Log("Initialized");
            // Reuses the objects made on the first call by position, so availableIndices must not
            // be longer than it was then.
            for (int i = 0; i < availableIndices.Count; i++)
            {
                SwipeObjects[i].Setup(availableIndices[i], swipeParent.transform);

                SwipeObjects[i].Deselect();
            }
        }

        // Finds the object showing the current skin; if none matches, currentIndex keeps its
        // previous value.
        for (int i = 0; i < SwipeObjects.Count; i++)
        {
            if (SwipeObjects[i].Skin == SkinManager.Instance.GetTextureSkin(currentSkin))
            {
                currentIndex = i;
                break;
            }
        }

        swipeParent.gameObject.SetActive(true);
        MoveToIndex(currentIndex);
    }

    public void HideSwipeObjects()
    {
        swipeParent.position = Vector3.zero;
        swipeParent.velocity = Vector2.zero;

        scrollX = 0;
        scroll.velocity = Vector2.zero;

        mouseDown = false;
        snapped = false;
        movingToIndex = false;
        dragging = false;

        swipeParent.gameObject.SetActive(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnDraggingBegin != null)
        {
            OnDraggingBegin();
        }

        // Only unlocked objects were enlarged by MoveToIndex, so only they are shrunk back.
        if (SwipeObjects[currentIndex].Unlocked)
        {
            SwipeObjects[currentIndex].Deselect();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDragging != null)
        {
            OnDragging();
        }

        dragging = true;
    }

    /// <summary>
    /// Rescales a touch delta from the touch's own interval to the frame interval. A 0.016 s frame
    /// and a 0.008 s touch give f = 2, which doubles the delta. A zero touch interval makes f NaN
    /// or infinite, so 1 is used instead.
    /// </summary>
    public static Vector2 FixTouchDelta(Touch aT)
    {
        float f = Time.deltaTime / aT.deltaTime;
        if (float.IsNaN(f) || float.IsInfinity(f))
            f = 1f;
        var td = aT.deltaPosition * f;
        return td;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnDraggingEnd != null)
        {
            OnDraggingEnd();
        }

        dragging = false;
    }

    private void CenterOnSwipeObject()
    {
        // Set before searching so that LateUpdate does not start another snap on the next frame.
        snapped = true;

        float shortestDist = 100000;
        int shortestDistIndex = 0;

        for(int i = 0; i < SwipeObjects.Count; i++)
        {
            // Picks the object whose world position is closest to the origin; ties keep the lower
            // index.
            float dist = Vector3.Distance(Vector3.zero, SwipeObjects[i].transform.position);

            if(dist < shortestDist)
            {
                shortestDist = dist;
                shortestDistIndex = i;
            }
        }

        MoveToIndex(shortestDistIndex);
    }

    private void MoveToIndex(int index)
    {
        Debug.Log("Moving to index: " + SwipeObjects[index]);

        movingToIndex = true;

        currentIndex = index;

        // Moving the parent to minus the object's local position puts that object at the origin in
        // x and z, while the parent keeps its height.
        Vector3 objPosToCenter = -SwipeObjects[index].transform.localPosition;

        // Kills any earlier centring tween so that two moves do not fight.
        swipeParent.DOKill();

        swipeParent.DOMove(new Vector3(objPosToCenter.x, swipeParent.position.y, objPosToCenter.z), moveToIndexDuration).SetEase(moveToIndexEasing).OnComplete(OnObjectCentered);

        if(SwipeObjects[index].Unlocked)
        {
            SwipeObjects[index].Select();
        }

        // Fires when the move starts, before the tween finishes.
        if(OnCenteredObject != null)
        {
            OnCenteredObject(SwipeObjects[index].Skin);
        }
    }

    private void OnObjectCentered()
    {
        // Zeroing the ScrollRect velocity keeps LateUpdate from pushing the parent further after
        // the snap.
        scroll.velocity = Vector2.zero;
        snapped = true;
        movingToIndex = false;
    }
}
