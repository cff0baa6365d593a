using UnityEngine;

/// <summary>
/// An AudioComponent that picks its clip among several.
/// </summary>
public class MultipleClipAudioComponent : AudioComponent
{
    [SerializeField]
    private AudioClip[] clips;

    public void SetRandomClip()
    {
        clip = clips[Random.Range(0, clips.Length)];
    }

    public void SetClipIndex(int index)
    {
        clip = clips[index];
    }

    public void PlayWithRandomPitch(float min, float max)
    {
        SetPitch(Random.Range(min, max));
        PlayClip();
    }
}
