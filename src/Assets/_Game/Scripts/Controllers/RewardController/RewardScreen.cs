/*
 * Runs the claw-machine reward sequence. Show waits briefly, the box tweens into place, the claw
 * drops and shakes, then a random texture skin is requested and its price is taken from the
 * wallet. The earned skin arrives through SkinManager's OnNewTextureSkinEarned event, which Show
 * subscribes to and Hide unsubscribes from. Its handler hangs a preview model on the claw, lifts
 * the claw and slides the result UI in. Apply keeps the earned skin, Back restores the skin saved
 * in Show, and both end in Hide, which stops all animation and puts every element back at its
 * start position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DraraLix.Core;

public class RewardScreen : MonoBehaviour
{
    /// <summary>
    /// Raised at the very start of Hide, before any state is reset.
    /// </summary>
    public System.Action OnHide;
    [SerializeField] GameObject claw;
    [SerializeField] GameObject box;
    [SerializeField] Vector3 boxFrom;
    [SerializeField] Vector3 boxTo;
    [SerializeField] Vector3 clawFrom;
    [SerializeField] Vector3 clawTo;
    [SerializeField] Transform clawGrabPoint;
    [SerializeField] GameObject rewardSlippyPrefab;
    [SerializeField] GameObject rewardPlatformPrefab;

    [SerializeField] Button applyBtn;
    [SerializeField] Button backBtn;

    [SerializeField] RectTransform[] buttonRects;

    [SerializeField] Text top;
    [SerializeField] Text btm;

    [SerializeField] VignetteController vignetteController;
    [SerializeField] Button vignetteBtn;

    /// <summary>
    /// Texture skin index in use when Show ran; Back reapplies it so that a previewed reward can be
    /// discarded.
    /// </summary>
    private int currentSkin;
    private GameObject skinObj;

    /// <summary>
    /// Written by OnNewSkinEarned and read by OnApplyClick, which reapplies a skin only for the
    /// Player type.
    /// </summary>
    SkinType earnedSkinType;
    int earnedSkinIndex;

    [SerializeField] float boxStartTweenDuration = 0.5f;
    [SerializeField] Ease boxStartTweenEasing = Ease.InOutBack;

    OnClickEventHandler onClickEvent;

    public void Awake()
    {
        applyBtn.onClick.AddListener(() => 
        {
            OnApplyClick();
        });

        backBtn.onClick.AddListener(() =>
        {
          OnBackClick();
        });

        vignetteController.gameObject.SetActive(false);
    }

    public void Start()
    {
        top.transform.parent.gameObject.SetActive(false);
    }

    public void Update()
    {
        // Escape counts as Back only in the Reward state, so the key does nothing while this
        // screen is not in use.
        if (EventContainer.Instance.CurrentState != GameState.Reward)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape pressed from reward");
            OnBackClick();
        }
    }

    public void Show()
    {
        Debug.Log("Showing reward");
        // This must be paired with the removal in Hide; each Show without a matching Hide adds
        // another handler, and one earned skin would then spawn several previews.
        SkinManager.Instance.OnNewTextureSkinEarned += OnNewTextureSkinEarned;
        vignetteController.gameObject.SetActive(true);

        currentSkin = SkinManager.Instance.CurrentTextureSkinIndex;
        // The box tween starts after 0.15 s, and its completion leads straight into the claw
        // sequence through OnBoxTapped, so no tap is needed.
        StartCoroutine(Delay(0.15f));

        VignetteController.Instance.SetAlpha(0.25f, 0f);
        vignetteController.SetAlpha(0.3f, 0.5f);
    }

    public void Hide()
    {
        if (OnHide != null)
        {
            OnHide();
        }

        SkinManager.Instance.OnNewTextureSkinEarned -= OnNewTextureSkinEarned;
        // Stopping coroutines and killing the box and claw tweens keeps a pending Delay or claw
        // callback from restarting the sequence after the screen closes.
        StopAllCoroutines();
        box.transform.DOKill();
        claw.transform.DOKill();

        top.transform.parent.gameObject.SetActive(false);

        // These off-screen values are the start points of the slide-in in OnClawDrawDone: the
        // texts go from x -1000 and 1000 to 0, the first button from y -70 to 70, and the second
        // from x -70 to 70.
        top.rectTransform.anchoredPosition = new Vector2(-1000, top.rectTransform.anchoredPosition.y);
        btm.rectTransform.anchoredPosition = new Vector2(1000, btm.rectTransform.anchoredPosition.y);
        buttonRects[0].anchoredPosition = new Vector2(buttonRects[0].anchoredPosition.x, -70);
        buttonRects[1].anchoredPosition = new Vector2(-70, buttonRects[1].anchoredPosition.y);

        box.transform.position = boxFrom;
        claw.transform.position = clawFrom;

        vignetteController.SetAlpha(0.85f, 0.5f);
        VignetteController.Instance.SetAlpha(0.85f, 0.2f);

        vignetteController.gameObject.SetActive(false);
    }

    public void OnBoxTapped()
    {
        StartCoroutine(DoTheClaw(0.5f));
    }

    private IEnumerator Delay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // DOMove starts from wherever the box currently is; Hide resets it to boxFrom, so each
        // Show plays the full path.
        box.transform.DOMove(boxTo, boxStartTweenDuration).SetEase(boxStartTweenEasing).OnComplete(OnBoxTapped);
    }

    private IEnumerator DoTheClaw(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Only Y moves, linearly over a fixed 1.5 s, so the claw drops straight down to clawTo.y.
        claw.transform.DOMoveY(clawTo.y, 1.5f).SetEase(Ease.Linear).OnComplete(OnClawReachedBox);
    }

    private void OnBoxStartTweenComplete()
    {
        OnBoxTapped();
    }

    private void OnClawReachedBox()
    {
        // The shake runs for 1.5 s after a 0.5 s delay, on X and Z only, with vibrato 15 and
        // randomness 20.
        claw.transform.DOShakePosition(1.5f, new Vector3(0.5f, 0, 0.5f), 15, 20).SetDelay(0.5f).OnComplete(OnClawShakeComplete);

    }

    private void OnClawShakeComplete()
    {
        // The skin is requested first and then the wallet is charged SkinPrice; the preview
        // appears in OnNewSkinEarned when the earned event fires.
        SkinManager.Instance.GetRandomTextureSkin();

        SlippyWallet.Instance.SubtractCubes(SpendType.Skin, SkinManager.Instance.SkinPrice);
    }

    private void OnNewTextureSkinEarned(TextureSkin skin)
    {
        OnNewSkinEarned(SkinType.Player, skin.ListId);
    }

    private void OnNewSkinEarned(SkinType type, int index)
    {
        // Skins earned outside the Reward state are ignored, so only this screen's draws produce a
        // preview.
        if (EventContainer.Instance.CurrentState != GameState.Reward)
        {
            return;
        }
        
        earnedSkinType = type;
        earnedSkinIndex = index;

        switch (type)
        {
            case SkinType.World:
                skinObj = ObjectManager.Instance.Instantiate(rewardPlatformPrefab.gameObject, clawGrabPoint.position, Quaternion.identity, false, "RewardPlatform");

                RewardPlatform platform = skinObj.GetComponent<RewardPlatform>();
                platform.Setup(index, claw.transform);
                break;
            case SkinType.Player:
                // The player preview is rotated 180° about Y, and RewardSlippy.Setup parents it to
                // the claw so it rises with the next tween.
                skinObj = ObjectManager.Instance.Instantiate(rewardSlippyPrefab.gameObject, clawGrabPoint.position, Quaternion.Euler(0, 180, 0), false, "RewardSlippy");

                RewardSlippy slippy = skinObj.GetComponent<RewardSlippy>();
                slippy.Setup(index, claw.transform);
                break;
        }

        // Raises the claw to 70% of its start height after 0.5 s (for example, clawFrom.y 10 gives
        // 7), then shows the result UI.
        claw.transform.DOMoveY(clawFrom.y * 0.7f, 1.0f).SetDelay(0.5f).OnComplete(OnClawDrawDone);
    }

    private void OnClawDrawDone()
    {
        // Applying here shows the earned skin on the player while the choice is still open; Back
        // undoes it with currentSkin.
        SkinManager.Instance.ApplyTextureSkin(earnedSkinIndex);

        top.transform.parent.gameObject.SetActive(true);

        top.rectTransform.DOAnchorPosX(0f, 0.25f).SetEase(Ease.InOutBack);
        btm.rectTransform.DOAnchorPosX(0f, 0.25f).SetEase(Ease.InOutBack);
        buttonRects[0].DOAnchorPosY(70f, 0.4f).SetEase(Ease.InOutBack);
        buttonRects[1].DOAnchorPosX(70f, 0.4f).SetEase(Ease.InOutBack);
    }

    private void OnApplyClick()
    {
        if (skinObj != null)
        {
            ObjectManager.Instance.Destroy(skinObj);
        }

        switch (earnedSkinType)
        {
            case SkinType.World:

                break;
            case SkinType.Player:
                SkinManager.Instance.ApplyTextureSkin(earnedSkinIndex);

                break;
        }

        Hide();
    }

    private void OnBackClick()
    {
        // Restores the index saved in Show, undoing the preview applied in OnClawDrawDone.
        SkinManager.Instance.ApplyTextureSkin(currentSkin);

        if (skinObj != null)
        {
            ObjectManager.Instance.Destroy(skinObj);
        }
        
        Hide();
    }
}
