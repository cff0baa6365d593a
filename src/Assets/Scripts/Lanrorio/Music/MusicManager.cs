/*
 * Drives game music from game-state and difficulty events. Entering play fades the menu track out,
 * fades in and plays an intro jingle, and schedules every music layer to start together on the
 * audio clock when the jingle ends, with only the first layer audible. Each even difficulty step
 * fades in one more layer, and game over stops the layers and restores menu volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DraraLix.Core;
using DG.Tweening;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    [SerializeField]
    private AudioComponent menuMusic;
    [SerializeField]
    private AudioComponent introJingle;
    [SerializeField]
    private AudioComponent[] musicLayers;

    private bool check = false;
    private float wait = 0;

    private double eventTime;
    private int currentLayer = 0;

    void Awake()
    {
        Instance = this;
        EventContainer.Instance.OnGamestateEnter += OnGameStateEnter;
    }

    // Use this for initialization
    void Start()
    {
        DifficultyManager.Instance.OnDifficultyIncreased += OnDifficultyIncreased;

        menuMusic.PlayClip();
    }

    private void OnDifficultyIncreased(int newDifficulty)
    {
        // Only even levels add a layer: difficulty 2 unmutes layer 1, 4 unmutes layer 2, odd
        // levels do nothing.
        if (newDifficulty % 2 == 0)
        {
            PlayNextLayer();
        }
    }

    private void OnGameStateEnter(GameState state)
    {
        switch (state)
        {
            case GameState.InGame:
                menuMusic.SetVolumeTween(0f, 0.1f, Ease.Linear);
                introJingle.SetVolume(0f);
                introJingle.SetVolumeTween(1f, 0.3f, Ease.Linear);
                introJingle.PlayClip();
                PlayLayersDelayed();
                break;
            case GameState.GameOver:
                StopLayers();
                break;
        }
    }

    public delegate void IntroJingleCallback();

    private void PlayLayersDelayed()
    {
        // The menu clip is restarted silent so StopLayers can bring it back just by raising its
        // volume.
        menuMusic.SetVolume(0f);
        menuMusic.PlayClip();

        // Using dspTime keeps the start sample-accurate: with dspTime 100.0 and a 2.5 s jingle,
        // all layers begin at 102.5.
        eventTime = AudioSettings.dspTime + introJingle.GetLength();

        for (int i = 0; i < musicLayers.Length; i++)
        {
            musicLayers[i].PlayClipScheduled(eventTime);

            if(i > 0)
                musicLayers[i].SetVolume(0f);
        }

        currentLayer = 0;
    }

    private IEnumerator PlayLayersDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < musicLayers.Length; i++)
        {
            musicLayers[i].PlayClip();

            if (i > 0)
                musicLayers[i].SetVolume(0f);
        }
    }

    private void PlayLayers()
    {
        for (int i = 0; i < musicLayers.Length; i++)
        {
            musicLayers[i].PlayClipScheduled(eventTime);

            if (i > 0)
                musicLayers[i].SetVolume(0f);
        }
    }

    private void PlayNextLayer()
    {
        // Once currentLayer passes the last index further steps do nothing; with three layers, the
        // third even step is ignored.
        currentLayer++;

        if(currentLayer < musicLayers.Length)
        {
            musicLayers[currentLayer].SetVolumeTween(1f, 0.3f, Ease.Linear);
        }
    }

    private void StopLayers()
    {
        for(int i = 0; i < musicLayers.Length; i++)
        {
            musicLayers[i].StopPlaying();
        }

        //no need to start menu music here, already started elsewhere with tween
        menuMusic.SetVolume(1f);
    }
}
