/*
 * Abstract carousel item. It remembers its starting scale, and Setup reparents it under the swipe
 * parent. It scales up on Select or Highlight and back on Deselect, using one tween with the
 * configured duration and easing. Subclasses set Unlocked and implement SetUnlocked.
 */
using DG.Tweening;
using UnityEngine;

public abstract class UISwipeZoneObject : MonoBehaviour
{
    [SerializeField]
    private TextureSkin skin;

    private bool unlocked;

    private Vector3 startScale;

    [SerializeField]
    private float scaleTo = 1.2f;
    [SerializeField]
    private float duration = 0.3f;
    [SerializeField]
    private Ease easing = Ease.OutSine;

    protected int skinIndex;

    public bool Unlocked
    {
        get
        {
            return unlocked;
        }
        protected set
        {
            unlocked = value;
        }
    }

    public TextureSkin Skin
    {
        get
        {
            return skin;
        }
        protected set
        {
            skin = value;
        }
    }

    private void Awake()
    {
        startScale = transform.localScale;
    }

    public virtual void Setup(int skinIndex, Transform swipeZoneParent)
    {
        this.skinIndex = skinIndex;

        // SetParent keeps the world position, so objects spawned while the parent is at the origin
        // keep their spawn offset as their local position.
        transform.SetParent(swipeZoneParent);
    }

    public virtual void Select()
    {
        // Killing the running scale tween first lets a quick Select/Deselect switch start cleanly
        // from the current scale.
        transform.DOKill();
        // A float target scales uniformly to scaleTo, an absolute scale rather than a multiple of
        // startScale.
        transform.DOScale(scaleTo, duration).SetEase(easing);
    }

    public virtual void Highlight()
    {
        transform.DOKill();
        transform.DOScale(scaleTo, duration).SetEase(easing);
    }

    public virtual void Deselect()
    {
        transform.DOKill();
        transform.DOScale(startScale, duration).SetEase(easing);
    }

    public abstract void SetUnlocked(bool value);
}
