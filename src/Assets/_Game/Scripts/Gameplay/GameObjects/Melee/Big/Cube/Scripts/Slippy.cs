/*
 * Controls the player cube: it falls onto a platform, jumps to the next platform in
 * PlatformSpawner's list on a mouse press, and dies, restarts or continues through events. Awake
 * sets Slippy.Instance and hooks the skin, continue and restart events; Start hooks game start and
 * sound changes. Movement is a chain of DOTween callbacks: the fall in SpawnAtPlatform enables
 * input in OnFallTweenComplete, Jump tweens to the next jump point, and OnJumpTweenComplete
 * advances CurrentPlatformIndex. While CanMove is set and currentPlatform is non-null, LateUpdate
 * pins the cube to that platform's jump point, so a moving platform carries it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;
using UnityEngine.UI;

public class Slippy : MonoBehaviour
{
    public static Slippy Instance;
    public System.Action OnDeath;

    public const float SKIN_WIDTH = 0.2f;
    public const float SKIN_HEIGHT = 0.7f;

    /// <summary>
    /// Index into PlatformSpawner.Instance.Platforms of the platform the cube stands on; Jump
    /// targets index + 1, and within this class only landing, continuing and restarting change it.
    /// </summary>
    [SerializeField] int currentPlatformIndex;

    [SerializeField] float jumpDuration = 1f;
    [SerializeField] float JumpPower = 1f;
    [SerializeField] float fallDuration = 0.5f;
    [SerializeField] Ease fallEase;
    [SerializeField] AnimationCurve jumpEaseCurve;
    [SerializeField] AnimationCurve squashAndStretch;
    [SerializeField] int squashAndStrecthVibrato = 5;
    [Range(0f, 1f)]
    [SerializeField] float squashAndStrecthElasticity = 1;

    /// <summary>
    /// Lifts every landing target 0.3 units above a platform's jump point; the fall, the jump and
    /// the LateUpdate pinning all add it.
    /// </summary>
    Vector3 jumpPointOffset = new Vector3(0f, 0.3f, 0f);

    [SerializeField] Text indexText;

    [SerializeField] MeshRenderer render;
    [SerializeField] GameObject trail;
    [SerializeField] Collider col;
    [SerializeField] CollisionHandler collisions;

    [SerializeField] GameObject deathParticlePrefab;

    Vector3 followPos;
    [SerializeField] bool followTarget;
    [SerializeField] bool canMove;

    [SerializeField] Transform initSpawnPos;

    [SerializeField] bool isDead;
    [SerializeField] bool isJumping;
    /// <summary>
    /// Set while the mouse button is held and cleared by a successful Jump, so one press gives one
    /// jump and holding the button does not repeat it.
    /// </summary>
    [SerializeField] bool jump;

    [SerializeField] SlippyAudioController audioController;

    [SerializeField] Platform currentPlatform;

    [SerializeField] [Header("DEBUG")] bool invincible;
    [SerializeField] bool clearPlayerPrefs;

    bool shownBanner;

    public bool IsDead
    {
        get { return isDead; }
        private set { isDead = value; }
    }

    public int CurrentPlatformIndex
    {
        get { return currentPlatformIndex; }
        set { currentPlatformIndex = value; }
    }
      
    /// <summary>
    /// Platform index the last continue placed the cube on, or 0 after a restart.
    /// </summary>
    int continuedPlatformIndex;
    bool hasContinued;
    GameObject deathParticle;

    public bool HasContinued
    {
        get{ return hasContinued;}
        private set{hasContinued = value;}
    }

    public int ContinuedPlatformIndex
    {
        get { return continuedPlatformIndex; }
        private set { continuedPlatformIndex = value; }
    }

    AudioSource audio;
    bool audioOn;

    public SlippyAudioController AudioController { get => audioController; private set => audioController = value; }
    public bool CanMove { get => canMove; set => canMove = value; }

    void Awake()
    {
        if (clearPlayerPrefs)
        {
            // Debug flag that erases all saved PlayerPrefs before the rest of setup runs.
            PlayerPrefs.DeleteAll();
        }


        audio = GetComponent<AudioSource>();
        Instance = this;

        // The second argument turns on DOTween safe mode; the capacity is raised below to 500
        // tweeners and 100 sequences.
        DOTween.Init(false, true, LogBehaviour.Default);
        SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;
        SkinManager.Instance.OnNewTextureSkinEarned += OnNewSkinEarned;
        EventContainer.Instance.OnContinueInitiated += ContinueInitiated;
        DOTween.SetTweensCapacity(500, 100);

        RestartManager.Instance.OnRestart += OnGameRestart;
    }

    /// <summary>
    /// Picks the skin's atlas texture by index, then shifts the material's UV offset to that skin's
    /// cell in the atlas.
    /// </summary>
    private void OnNewSkin(TextureSkin skin)
    {
        render.material.mainTexture = SkinManager.Instance.GetTextureAtlas(skin.TextureAtlasIndex);
        render.material.mainTextureOffset = new Vector2(skin.TextureAtlasOffset.x, skin.TextureAtlasOffset.y);
    }

    public void Start()
    {
        EventContainer.Instance.OnGameStart += GameStarted;
        EventContainer.Instance.OnSoundChange += SoundChange;

        

        transform.position = initSpawnPos.position;
    }

    private void OnNewSkinEarned(TextureSkin skin)
    {
        Debug.Log("New skin earned!!");
        AchievementManager.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_FASHIONISTA");
    }

    private void SoundChange(bool audioState)
    {
        audioOn = audioState;

        // Sound is only on or off (volume 1 or 0), and the value is saved to PlayerPrefs under the
        // key shown.
        AudioListener.volume = audioOn ? 1 : 0;
        PlayerPrefs.SetFloat("asdkljasd", AudioListener.volume);
    }

    private void GameStarted()
    {
        SpawnAtPlatform(currentPlatform);
    }

    private void SpawnAtPlatform(Platform platform)
    {
        CanMove = false;
        jump = false;

        // Teleports to the platform's spawn point, then falls to its jump point while spinning
        // 360° about local X over fallDuration; input stays off until the fall ends.
        transform.position = platform.SlippySpawnPos.position;

        Vector3 p = platform.JumpPoint.position + jumpPointOffset;
        transform.DOMove(p, fallDuration).SetEase(fallEase).OnComplete(OnFallTweenComplete);
        transform.DORotate(new Vector3(360, 0, 0), fallDuration, RotateMode.LocalAxisAdd).SetEase(fallEase);
    }

    private void OnFallTweenComplete()
    {
        CanMove = true;

        transform.DOPunchScale(new Vector3(0.5f, 0, 0.5f), jumpDuration * 0.75f, squashAndStrecthVibrato, squashAndStrecthElasticity).OnComplete(OnSquashComplete);
        AudioController.PlayLandSound();

        // On a first play with the tutorial not yet done, movement is turned off again right after
        // landing and the tutorial panel is shown.
        if (EventContainer.Instance.FirstTimePlaying && !EventContainer.Instance.TutorialComplete)
        {
            CanMove = false;
            UIController.Instance.ShowPanel(GameState.Tutorial);
        }
    }

    public void DelayedShowTutorial(float delay)
    {
        StartCoroutine(DelayedShowAgain(delay));
    }

    private IEnumerator DelayedShowAgain(float delay)
    {
        // Movement is blocked at once; after the delay the panel is skipped if the cube has died
        // meanwhile.
        CanMove = false;

        yield return new WaitForSeconds(delay);
        if (!isDead)
            UIController.Instance.ShowPanel(GameState.Tutorial);
    }

    public void Update()
    {
        if (canMove == false)
        {
            return;
        }

        if (isDead)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            jump = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            jump = false;
        }

        // Jump can return early (last platform, or next platform not jumpable) without clearing
        // jump, so a held button retries every frame until the jump succeeds or the button is
        // released.
        if (jump && !isJumping)
        {
            Jump();
        }
    }

    private void LateUpdate()
    {
        if (currentPlatform != null && CanMove)
        {
            transform.position = currentPlatform.JumpPoint.position + jumpPointOffset;
        }     
    }

    public void Jump()
    {
        // The last spawned platform has no index + 1 target; with 5 platforms, index 4 returns
        // here.
        if (CurrentPlatformIndex >= PlatformSpawner.Instance.Platforms.Count - 1)
        {
            return;
        }

        bool canJump = PlatformSpawner.Instance.Platforms[CurrentPlatformIndex + 1].IsJumpable;

        if (!canJump)
        {
            return;
        }

        jump = false;
        isJumping = true;

        AchievementManager.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_FIRST_JUMP");
        AudioController.PlayJumpSound();

        transform.localScale = Vector3.one;

        // Crossing up with the current platform's forward gives a horizontal axis at right angles
        // to the jump direction, and the 90° world-axis turn about it rolls the cube a quarter
        // turn over the jump.
        Vector3 rotationDir = Vector3.Cross(Vector3.up, PlatformSpawner.Instance.Platforms[currentPlatformIndex].transform.forward);
        transform.DORotate(rotationDir * 90, jumpDuration, RotateMode.WorldAxisAdd).SetEase(squashAndStretch);
        transform.DOPunchScale(new Vector3(-0.4f, 1.4f, -0.4f), jumpDuration * 0.5f, squashAndStrecthVibrato, squashAndStrecthElasticity).OnComplete(OnStretchComplete);

        // Clearing currentPlatform stops LateUpdate from snapping the cube back to the old jump
        // point during the arc, and unparenting keeps a moving platform from dragging it.
        ToggleFollowJumpPoint(null);
        transform.parent = null;

        PlatformSpawner.Instance.Platforms[CurrentPlatformIndex].OnSlippyJump();

        // Arcs to the next platform's jump point in one hop of height JumpPower over jumpDuration;
        // landing is handled in OnJumpTweenComplete.
        transform.DOJump(PlatformSpawner.Instance.Platforms[CurrentPlatformIndex + 1].JumpPoint.position + jumpPointOffset, JumpPower, 1, jumpDuration)
            .SetEase(jumpEaseCurve)
            .OnComplete(OnJumpTweenComplete);

        if (EventContainer.Instance.FirstTimePlaying && !EventContainer.Instance.TutorialComplete)
        {
            CanMove = false;
        }
    }

    private void OnJumpTweenComplete()
    {
        isJumping = false;
        // The index advances only on landing, so during the arc it still points at the take-off
        // platform.
        CurrentPlatformIndex++;
        AudioController.PlayLandSound();

        PlatformSpawner.Instance.Platforms[CurrentPlatformIndex].OnSlippyLand();
       

        

        PlayerStatTracker.Instance.AddToJumpStat();
        ResetOrientation();

        transform.DOPunchScale(new Vector3(0.5f, 0, 0.5f), jumpDuration * 0.75f, squashAndStrecthVibrato, squashAndStrecthElasticity).OnComplete(OnSquashComplete);

        // Landing on platforms 1 and 2 flickers the lights off on the matching entry of
        // FirstPlatformBases; from 3 on, only shownBanner is set, once per run.
        if (CurrentPlatformIndex == 1)
        {
            PlatformSpawner.Instance.FirstPlatformBases[0].LightsOffFlicker();
        }
        else if (CurrentPlatformIndex == 2)
        {
            PlatformSpawner.Instance.FirstPlatformBases[1].LightsOffFlicker();
        }
        else if (CurrentPlatformIndex >= 3 && shownBanner == false)
        {
            shownBanner = true;
        }

        PlatformSpawner.Instance.CheckForBaseDestruction();
    }

    private void ResetOrientation()
    {
        // The visible mesh is detached before the root rotation is zeroed, so it keeps its rolled
        // world orientation while the root's axes return to identity; it is then reattached.
        render.gameObject.transform.SetParent(null);
        transform.rotation = Quaternion.Euler(Vector3.zero);
        render.gameObject.transform.SetParent(transform);

        transform.localScale = Vector3.one;
    }

    private void OnSquashComplete()
    {
        transform.localScale = Vector3.one;
    }

    private void OnStretchComplete()
    {
        transform.localScale = Vector3.one;
    }

    public void Death()
    {
        // The shake happens even when invincible; invincibility skips everything after it.
        CameraFollower.Instance.ScreenShake(ShakeStrength.Medium, true);

        if(invincible)
        {
            return;
        }

        isDead = true;

        if (OnDeath != null)
        {
            OnDeath();
        }

        GameAnalyticsController.Instance.LogCustomEvent("PlayerDied");

        // Kills every tween on this transform without completing it, so no pending jump, fall or
        // squash callback runs after death.
        transform.DOKill(false);

        // One particle object is created on the first death and reused after that;
        // DisableDeathParticle hides it 2 s later.
        if (deathParticle == null)
        {
            deathParticle = GameObject.Instantiate(deathParticlePrefab.gameObject, transform.position, deathParticlePrefab.gameObject.transform.rotation);
        }
        else {
            deathParticle.transform.position = transform.position;
            deathParticle.SetActive(true);
        }

        PlatformSpawner.Instance.Platforms[currentPlatformIndex].TurnOffLights();

        Invoke("DisableDeathParticle", 2.0f);
        SetSlippyVisible(false);
        UIController.Instance.ShowPanel(GameState.GameOver);
    }

    public void ToggleFollowJumpPoint(Platform platform)
    {
        currentPlatform = platform;
    }

    private void OnGameRestart()
    {
        currentPlatform = null;

        CurrentPlatformIndex = 0; 
        ContinuedPlatformIndex = CurrentPlatformIndex;

        transform.position = initSpawnPos.position;
        transform.rotation = initSpawnPos.rotation;
        render.transform.rotation = initSpawnPos.rotation;

        SetSlippyVisible(true);

        isDead = false;
        isJumping = false;
        hasContinued = false;
        shownBanner = false;

        transform.localScale = Vector3.one;

        for (int i = 0; i < PlatformSpawner.Instance.FirstPlatformBases.Length; i++)
        {
            PlatformSpawner.Instance.FirstPlatformBases[i].ResetLights();
        }

        GameAnalyticsController.Instance.LogCustomEvent("PlayerRestarted");
    }

    private void DisableDeathParticle()
    {
        deathParticle.SetActive(false); 
    }

    void ContinueInitiated()
    {
        hasContinued = true;
        // A continue moves past the platform where the cube died: dying at index 4 respawns on
        // platform 5, and ContinuedPlatformIndex records 5.
        CurrentPlatformIndex++;
        ContinuedPlatformIndex = CurrentPlatformIndex;
        currentPlatform = PlatformSpawner.Instance.Platforms[CurrentPlatformIndex];

        SetSlippyVisible(true);

        isDead = false;
        isJumping = false;
        shownBanner = false;

        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        render.transform.localScale = Vector3.one;
        // The mesh takes the target platform's rotation while the root is zeroed, then
        // SpawnAtPlatform drops the cube onto that platform.
        render.transform.rotation = currentPlatform.transform.rotation;

        SpawnAtPlatform(currentPlatform);

        GameAnalyticsController.Instance.LogCustomEvent("PlayerContinued");
    }

    private void SetSlippyVisible(bool value)
    {
        // Renderer, trail and collider switch together, so a hidden cube also cannot be hit.
        render.enabled = value;
        trail.SetActive(value);
        col.enabled = value;
    }
}
