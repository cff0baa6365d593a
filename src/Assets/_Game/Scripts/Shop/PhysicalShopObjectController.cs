/*
 * Lays shop items along a diagonal inside a world-space scroll panel and keeps the item nearest
 * the center selected as the player scrolls. Subclasses fill skinInfos and shopObjects and pick
 * the current skin. This base keeps a preview index for the item being viewed and an applied index
 * for the one confirmed, and Apply or Purchase copies preview into applied. Each scroll change
 * re-picks the centered item, swaps the selection and clamps this transform between its first-item
 * and last-item positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DraraLix.Core;

public abstract class PhysicalShopObjectController : MonoBehaviour
{
    [SerializeField] protected WorldSpaceScrollPanel scrollPanel;
    [SerializeField] protected float objectSpacing = 5f;

    /// <summary>
    /// The preview values follow the centered item while scrolling. The applied values hold what
    /// Apply or Purchase last confirmed.
    /// </summary>
    [SerializeField, ReadOnly]
    protected int shopObjectPreviewIndex;
    [SerializeField, ReadOnly]
    protected int shopObjectPreviewSkinId;
    [SerializeField, ReadOnly]
    protected int shopObjectAppliedIndex;
    [SerializeField, ReadOnly]
    protected int shopObjectAppliedSkinId;

    [SerializeField, ReadOnly]
    private PhysicalShopObject currentlyPreviewedObject;
    public PhysicalShopObject CurrentlyPreviewedObject
    {
        get
        {
            return currentlyPreviewedObject;
        }
        protected set
        {
            currentlyPreviewedObject = value;
        }
    }

    [SerializeField] private float snapDuration = 0.5f;

    protected bool shopObjectsVisible;

    protected List<SkinInfo> skinInfos = new List<SkinInfo>();
    protected List<PhysicalShopObject> shopObjects = new List<PhysicalShopObject>();

    /// <summary>
    /// centerPos is the starting position, where item 0 is centered. maxLengthPos is where this
    /// transform sits when the last item is centered.
    /// </summary>
    private Vector3 centerPos;
    private Vector3 maxLengthPos;

    private Transform controllerTransform;
    private Transform myParent;

    private UIShopPanel shopPanel;

    private void Awake()
    {
        centerPos = transform.position;
        controllerTransform = transform;
    }

    protected virtual void Start()
    {
        shopPanel = UIController.Instance.GetPanel(GameState.Skin) as UIShopPanel;
        // Needs skinInfos filled first, which is why the subclass sets it before calling
        // base.Start.
        CalculateClampPositions();
    }

    private void OnEnable()
    {
        scrollPanel.ScrollValueChange += OnScrollValueChange;
    }

    private void OnDisable()
    {
        scrollPanel.ScrollValueChange -= OnScrollValueChange;
    }

    public abstract void SetupShopObjects();

    public virtual void ShowShopObjects()
    {
        for (int i = 0; i < shopObjects.Count; i++)
        {
            shopObjects[i].gameObject.SetActive(true);
        }
        // Must run before centering because it sets CurrentlyPreviewedObject, and the centering
        // call reads that object's transform.
        SetCurrentSkin();
        MoveSelectedObjectToCenter(CurrentlyPreviewedObject, false);
        shopObjectsVisible = true;
    }

    public void UpdateShopObjects()
    {
        for (int i = 0; i < shopObjects.Count; i++)
        {
            shopObjects[i].UpdateShopInfo();
        }
    }

    public virtual void BackPressed()
    {
        
    }
    public virtual void ApplyPressed()
    {
        shopObjectAppliedIndex = shopObjectPreviewIndex;
        shopObjectAppliedSkinId = GetSkinListIdFromShopObject(shopObjectAppliedIndex);
    }
    public virtual void PurchasePressed()
    {
        shopObjectAppliedIndex = shopObjectPreviewIndex;
        shopObjectAppliedSkinId = GetSkinListIdFromShopObject(shopObjectAppliedIndex);
    }

    public abstract void SetCurrentSkin();

    public virtual void HideShopObjects()
    {
        if (CurrentlyPreviewedObject != null)
        {
            CurrentlyPreviewedObject.Deselect();
        }
        for (int i = 0; i < shopObjects.Count; i++)
        {
            shopObjects[i].gameObject.SetActive(false);
        }
        // Cleared so that scroll events arriving after hiding change nothing.
        shopObjectsVisible = false;
    }

    private void OnScrollValueChange()
    {
        if (shopObjectsVisible)
        {
            PhysicalShopObject centerObj = GetCenterObjectFromCurrent();
            if (centerObj != CurrentlyPreviewedObject)
            {
                CurrentlyPreviewedObject.Deselect();
                CurrentlyPreviewedObject = centerObj;
                SelectSelectedObject();
            }
            // Runs on every visible scroll change, whether or not the selection moved.
            ClampPosition();
        }
    }

    private void CalculateClampPositions()
    {
        float lastIndex = skinInfos.Count - 1;
        // Item i is placed at +spacing·i on x and −spacing·i on z, so the last item is centered at
        // the opposite offset. For example, spacing 5 with 4 skins gives lastIndex 3 and an offset
        // of (−15, 0, +15) from centerPos.
        maxLengthPos = centerPos - new Vector3(objectSpacing * lastIndex, 0f, -objectSpacing * lastIndex);
    }

    private void ClampPosition()
    {
        // Only x is compared, but each limit also sets z to keep the transform on the diagonal.
        // StopMovement halts the scroll inertia that pushed it past the limit.
        if (controllerTransform.position.x < maxLengthPos.x)
        {
            scrollPanel.StopMovement();
            controllerTransform.position = new Vector3(maxLengthPos.x, controllerTransform.position.y, maxLengthPos.z);
        }
        else if (controllerTransform.position.x > centerPos.x)
        {
            scrollPanel.StopMovement();
            controllerTransform.position = new Vector3(centerPos.x, controllerTransform.position.y, centerPos.z);
        }
    }

    protected virtual void SelectSelectedObject()
    {
        if (CurrentlyPreviewedObject != null)
        {
            CurrentlyPreviewedObject.Select();
        }
    }

    /// <summary>
    /// Moves this transform by the item's x and z offset from center, leaving y alone, so the item
    /// lands on centerPos. For example, an item at (10, 1, −10) with the center at the origin
    /// shifts this transform by (−10, 0, +10).
    /// </summary>
    protected void MoveSelectedObjectToCenter(PhysicalShopObject selectedObject, bool lerp)
    {
        // Zeroing the velocity stops leftover inertia from carrying the list past the new center.
        scrollPanel.SetScrollVelocity(Vector2.zero);
        Vector3 objPos = new Vector3(centerPos.x, selectedObject.transform.position.y, centerPos.z);
        Vector3 objDiff = selectedObject.transform.position - objPos;
        Vector3 moveTarget = controllerTransform.position - objDiff;
        if (lerp)
        {
            controllerTransform.DOKill();
            controllerTransform.DOMove(moveTarget, snapDuration).SetEase(Ease.Linear);
        }
        else
        {
            controllerTransform.position = moveTarget;
        }
        // Selects immediately, even when lerping, before the move finishes.
        SelectSelectedObject();
    }

    protected PhysicalShopObject GetPhysicalShopObjectBySkinId(int skinId)
    {
        for (int i = 0; i < shopObjects.Count; i++)
        {
            if (shopObjects[i].Info.Id == skinId)
            {
                return shopObjects[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on Info.Id and falls back to index 0, the first item, when nothing matches.
    /// </summary>
    protected int GetShopObjectIndexBySkinId(int skinId)
    {
        for (int i = 0; i < shopObjects.Count; i++)
        {
            if (shopObjects[i].Info.Id == skinId)
            {
                return i;
            }
        }
        return 0;
    }

    private PhysicalShopObject GetCenterObjectFromCurrent()
    {
        // The current preview item is the baseline, and a neighbour replaces it only if strictly
        // closer.
        float minDist = Vector3.Distance(centerPos, shopObjects[shopObjectPreviewIndex].transform.position);
        int startIndex = shopObjectPreviewIndex - 1;
        if (startIndex < 0)
        {
            startIndex = 0;
        }
        // Checks indices startIndex through endIndex − 1. Preview index 4 in a list of 10 checks
        // 3, 4 and 5, while preview index 0 checks 0, 1 and 2.
        int endIndex = startIndex + 3;
        if (endIndex > shopObjects.Count - 1)
        {
            endIndex = shopObjects.Count;
        }
        for (int i = startIndex; i < endIndex; i++)
        {
            float current = Vector3.Distance(centerPos, shopObjects[i].transform.position);
            if (current < minDist)
            {
                minDist = current;
                shopObjectPreviewIndex = i;
                shopObjectPreviewSkinId = GetSkinListIdFromShopObject(shopObjectPreviewIndex);
                // Fetched again here if Start did not obtain the panel.
                if (shopPanel == null)
                {
                    shopPanel = UIController.Instance.GetPanel(GameState.Skin) as UIShopPanel;
                }
                // The name field and browse sound update once for every closer item found in the
                // window.
                shopPanel.UpdateNameField(shopObjects[shopObjectPreviewIndex].Info.Skin.Name);
                UIAudioController.Instance.PlaySkinBrowseSound();
            }
        }
        return shopObjects[shopObjectPreviewIndex];
    }

    /// <summary>
    /// Returns the ListId of the item at the given index, or 0 when the index is out of range.
    /// </summary>
    protected int GetSkinListIdFromShopObject(int shopObjectIndex)
    {
        for (int i = 0; i < shopObjects.Count; i++)
        {
            if (i == shopObjectIndex)
            {
                return shopObjects[i].Info.Skin.ListId;
            }
        }
        return 0;
    }
}
