/*
 * Scene-wide singleton that plays the UI sound effects. Each public method forwards to one
 * serialized audio component, and the components are grouped by screen. Callers reach it through
 * Instance, which Awake assigns, so it must be awake before anything plays a sound.
 */
using UnityEngine;

public class UIAudioController : MonoBehaviour
{
    public static UIAudioController Instance;

    [Header("Menu UI")]
    [SerializeField]
    private MultipleClipAudioComponent genericButtonClips;
    [SerializeField]
    private MultipleClipAudioComponent genericBackButtonClips;
    [SerializeField]
    private AudioComponent tapToPlayClip;
    [SerializeField]
    private AudioComponent swipeIn, swipeOut;

    [Header("Skin Shop")]
    [SerializeField]
    private AudioComponent skinBrowseClip;
    [SerializeField]
    private AudioComponent skinFocusClip;
    [SerializeField]
    private AudioComponent skinSelectClip;

    [Header("In Game")]
    [SerializeField]
    private AudioComponent addMultiplierClip;
    [SerializeField]
    private AudioComponent subMultiplierClip;
    [SerializeField]
    private AudioComponent warningMultiplierClip;

    [Header("Game Over")]
    [SerializeField]
    private MultipleClipAudioComponent fillBarTickClip;

    private void Awake()
    {
        // A later instance overwrites this reference; earlier ones stay alive but are no longer
        // reachable through Instance.
        Instance = this;
    }

    public void PlayGenericButtonSound()
    {
        // A random clip plus a pitch between 0.925 and 1.075 (±7.5 %) keeps repeated clicks from
        // sounding identical.
        genericButtonClips.SetRandomClip();
        genericButtonClips.PlayWithRandomPitch(0.925f, 1.075f);
    }

    public void PlayGenericBackButtonSound()
    {
        genericBackButtonClips.SetRandomClip();
        genericBackButtonClips.PlayWithRandomPitch(0.925f, 1.075f);
    }

    public void PlaySwipeInSound()
    {
        swipeIn.PlayClip();
    }

    public void PlaySwipeOutSound()
    {
        swipeOut.PlayClip();
    }

    public void PlayTapToPlaySound()
    {
        tapToPlayClip.PlayClip();
    }

    public void PlaySkinBrowseSound()
    {
        skinBrowseClip.PlayClip();
    }

    public void PlaySkinFocusClip()
    {
        skinFocusClip.PlayClip();
    }

    public void PlaySkinSelectClip()
    {
        skinSelectClip.PlayClip();
    }

    public void PlayAddMultiplierClip()
    {
        addMultiplierClip.PlayClip();
    }

    public void PlaySubMultiplierClip()
    {
        subMultiplierClip.PlayClip();
    }

    public void PlayWarningMultiplierClip()
    {
        warningMultiplierClip.PlayClip();
    }

    public void PlayFillBarTickClip()
    {
        // Picks a new random clip on each tick but keeps the default pitch, unlike the button
        // sounds. The counter and fill bar call this once for every change of the whole number
        // they display.
        fillBarTickClip.SetRandomClip();
        fillBarTickClip.PlayClip();
    }
}
