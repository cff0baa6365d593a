/*
 * Wraps the sibling AudioSource: Awake caches it in source, and every play, stop, volume and pitch
 * call goes through that cached source, so none of them may run before Awake. Volume changes
 * either land at once or fade through one tween kept in volumeTween.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays its clip on the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioComponent : MonoBehaviour
{
    [SerializeField]
    protected AudioClip clip;

    private AudioSource source;
    private Tween volumeTween;

    protected virtual void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayClip()
    {
        source.clip = clip;
        source.Play();
    }

    public void PlayClipScheduled(double time)
    {
        source.clip = clip;
        source.PlayScheduled(time);
    }

    public void StopPlaying()
    {
        source.Stop();
    }

    /// <summary>
    /// The running fade is killed first; otherwise it would keep writing source.volume on later
    /// frames and overwrite the value set here.
    /// </summary>
    public void SetVolume(float volume)
    {
        if (volumeTween != null)
            volumeTween.Kill();

        source.volume = volume;
    }

    public void SetVolumeTween(float volume, float duration, Ease ease)
    {
        if (volumeTween != null)
            volumeTween.Kill();

        // The new tween starts from the current volume, so a fade cut off halfway goes on from
        // where it stopped rather than jumping back to its old start.
        volumeTween = DOTween.To(OnVolumeUpdated, source.volume, volume, duration).SetEase(ease);
    }

    public float GetLength()
    {
        return clip.length;
    }

    protected void SetPitch(float pitch)
    {
        source.pitch = pitch;
    }

    private void OnVolumeUpdated(float volume)
    {
        source.volume = volume;
    }
}
