/*
 * Plays the reward sequence while the game is in the Reward state. The camera jumps to a fixed
 * point, a loot box slides in, and a claw drops onto it, shakes, and then asks the skin manager
 * for a texture skin. The shared state events drive Show and Hide. While the zone is shown, the
 * skin manager's earned-skin event spawns or reuses a single reward model and lifts the claw, and
 * the end of that lift applies the earned skin. Hide stops the tweens, hides the model and puts
 * the camera back where it was before Show.
 */
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public class PhysicalRewardZone : MonoBehaviour
{
    public static PhysicalRewardZone Instance;

    [SerializeField] private Transform cameraPoint;

    [Header("Loot Box")]
    [SerializeField] private GameObject lootBox;
    [SerializeField] private Ease lootBoxEase = Ease.InOutBack;
    [SerializeField] private float lootBoxMoveDuration = 0.5f;
    [SerializeField] private Vector3 lootBoxLocalTargetPoint;

    [Header("Claw")]
    [SerializeField] private GameObject claw;
    [SerializeField] private Ease clawEase = Ease.Linear;
    [SerializeField] private float clawMoveDownDuration = 1.5f;
    [SerializeField] private Vector3 clawLocalTargetPoint;
    [SerializeField] private float clawWaitDuration = 0.5f;
    [SerializeField] private float clawMoveUpDuration = 0.8f;
    [SerializeField] private Vector3 clawLocalMoveUpTargetPoint;

    [Header("Slippy Reward")]
    [SerializeField] private GameObject rewardSlippyPrefab;
    [SerializeField] private Transform rewardSpawnParent;

    private RewardSlippy slippyReward;

    private int earnedSkinIndex;
    /// <summary>
    /// The starting local positions are captured once in Awake, so each Show replays the box and
    /// claw tweens from the same spots.
    /// </summary>
    private Vector3 initBoxPos;
    private Vector3 initClawPos;
    /// <summary>
    /// Show saves the camera position here and Hide moves the camera back to it.
    /// </summary>
    private Vector3 prevCamPos = Vector3.zero;

    private void Awake()
    {
        Instance = this;
        Initialize();
        EventContainer.Instance.OnGamestateEnter += OnGameStateEnter;
        EventContainer.Instance.OnGamestateExit += OnGameStateExit;
    }

    private void Initialize()
    {
        initBoxPos = lootBox.transform.localPosition;
        initClawPos = claw.transform.localPosition;
    }

    private void OnGameStateEnter(GameState state)
    {
        // Only entering or leaving the Reward state starts or ends the sequence; all other states
        // are ignored.
        if (state == GameState.Reward)
        {
            Show();
        }
    }

    private void OnGameStateExit(GameState state)
    {
        if (state == GameState.Reward)
        {
            Hide();
        }
    }

    public void Show()
    {
        // Subscribing here and unsubscribing in Hide limits reward handling to the time the zone
        // is shown.
        SkinManager.Instance.OnNewTextureSkinEarned += OnNewSkinEarned;
        prevCamPos = CameraFollower.Instance.transform.position;
        CameraFollower.Instance.SetCameraToPos(cameraPoint.position, false);
        ShowLootBox();
        ShowClaw();
    }

    public void Hide()
    {
        SkinManager.Instance.OnNewTextureSkinEarned -= OnNewSkinEarned;
        // DOKill without completing skips pending OnComplete callbacks. If the state is left
        // early, the shake, the skin draw and the skin apply never fire.
        lootBox.transform.DOKill();
        claw.transform.DOKill();
        if (slippyReward != null)
            slippyReward.gameObject.SetActive(false);
        CameraFollower.Instance.SetCameraToPos(prevCamPos, true);
    }

    private void ShowLootBox()
    {
        lootBox.transform.localPosition = initBoxPos;
        lootBox.transform.DOLocalMove(lootBoxLocalTargetPoint, lootBoxMoveDuration).SetEase(lootBoxEase);
    }

    private void ShowClaw()
    {
        claw.transform.localPosition = initClawPos;
        // The delay equals the box move time, so the claw starts down when the box arrives. With
        // the defaults, the box takes 0.5 s and the claw reaches it at 2.0 s.
        claw.transform.DOLocalMove(clawLocalTargetPoint, clawMoveDownDuration).SetEase(clawEase).SetDelay(lootBoxMoveDuration).OnComplete(OnClawReachedBox);
    }

    private void OnClawReachedBox()
    {
        // After a 0.5 s pause, the claw shakes for 1.5 s in x and z only, with strength 0.5,
        // vibrato 15 and randomness 20, before the draw.
        claw.transform.DOShakePosition(1.5f, new Vector3(0.5f, 0f, 0.5f), 15, 20, false, false).SetDelay(0.5f).OnComplete(OnClawShakeComplete);
    }

    private void OnClawShakeComplete()
    {
        // The box price is charged only when some skin is already unlocked, so the first draw
        // costs nothing.
        if (SkinManager.Instance.AnySkinsUnlocked())
        {
            SlippyWallet.Instance.SubtractCubes(SpendType.Skin, SkinManager.Instance.SkinPriceBox);
        }
        SkinManager.Instance.GetRandomTextureSkin();
    }

    private void OnNewSkinEarned(TextureSkin skin)
    {
        // Reacts only while still in the Reward state, even though the handler stays subscribed
        // for the whole time the zone is shown.
        if (EventContainer.Instance.CurrentState == GameState.Reward)
        {
            earnedSkinIndex = skin.ListId;
            // Instaniate Slippy
            if (slippyReward == null)
            {
                GameObject rewardObj = ObjectManager.Instance.Instantiate(rewardSlippyPrefab, rewardSpawnParent.position, rewardSlippyPrefab.transform.rotation, false, "Reward Slippy");
                slippyReward = rewardObj.GetComponent<RewardSlippy>();
                slippyReward.Setup(earnedSkinIndex, rewardSpawnParent);
            }
            else
            {
                slippyReward.transform.position = rewardSpawnParent.position;
                slippyReward.Setup(earnedSkinIndex, rewardSpawnParent);
            }

            slippyReward.gameObject.SetActive(true);

            // Lift up claw
            claw.transform.DOLocalMove(clawLocalMoveUpTargetPoint, clawMoveUpDuration).SetEase(clawEase).SetDelay(0.5f).OnComplete(OnClawDrawDone);
        }
    }

    private void OnClawDrawDone()
    {
        // Runs only when the lift tween completes. Hide's DOKill cancels it if the Reward state is
        // left first.
        SkinManager.Instance.ApplyTextureSkin(earnedSkinIndex);
    }
}
