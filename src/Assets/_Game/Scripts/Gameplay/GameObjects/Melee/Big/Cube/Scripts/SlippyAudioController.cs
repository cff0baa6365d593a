/*
 * Plays the cube's sounds. Jump and land each pick a random clip and a pitch between 0.925 and
 * 1.075 (±7.5%), while the death sounds use fixed clips: index 0 for a wall hit and 1 for
 * descending.
 */
using UnityEngine;

public class SlippyAudioController : MonoBehaviour
{
    [SerializeField] MultipleClipAudioComponent jumpClips;
    [SerializeField] MultipleClipAudioComponent deathClips;
    [SerializeField] MultipleClipAudioComponent landClips;

    public void PlayJumpSound()
    {
        jumpClips.SetRandomClip();
        jumpClips.PlayWithRandomPitch(0.925f, 1.075f);
    }

    public void PlayLandSound()
    {
        landClips.SetRandomClip();
        landClips.PlayWithRandomPitch(0.925f, 1.075f);
    }

    public void PlayDeathByWallSound()
    {
        deathClips.SetClipIndex(0);
        deathClips.PlayClip();
    }

    public void PlayDeathByDescendSound()
    {
        deathClips.SetClipIndex(1);
        deathClips.PlayClip();
    }
}
