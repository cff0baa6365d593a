/*
 * Controls the colour and scale of a platform's light mesh. It takes the platform colour from the
 * current texture skin and fades to a new skin's colour when one is applied. It can also shrink
 * the light, flicker it off or turn it back on. While turnedOff is set by a finished flicker, skin
 * changes leave the shown colour alone and only update startColor for the next LightsOn.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformBase : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer lightRender;
    private bool turnedOff = false;
    private bool isInit;
    private Color startColor;

    [SerializeField]
    private float minFlickerStrength = 1f;
    [SerializeField]
    private float maxFlickerStrength = 0.4f;
    [SerializeField]
    private float minFlickerSpeed = 0.02f;
    [SerializeField]
    private float maxFlickerSpeed = 0.06f;
    [SerializeField]
    private float flickerDuration = 0.5f;

    private void Awake()
    {
        // SkinManager.Instance must already be set when this Awake runs.
        SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;
    }

    private void OnNewSkin(TextureSkin skin)
    {
        // The first skin event sets the colour directly. Later ones fade over 0.3 seconds, and
        // only while the object is active, because a coroutine cannot start on an inactive object.
        if (isInit)
        {
            if (gameObject.activeInHierarchy && !turnedOff)
            {
                // This also ends any running fade or flicker, so an interrupted flicker never sets
                // turnedOff.
                StopAllCoroutines();
                StartCoroutine(DoFade(lightRender.material.color, skin.WorldSkin.Platform, 0.3f));
            }
        }
        else
        {
            if (!turnedOff)
            {
                lightRender.material.color = skin.WorldSkin.Platform;
                isInit = true;
            }
        }

        startColor = skin.WorldSkin.Platform;
    }

    private void OnEnable()
    {
        ResetLights();
    }

    public void ResetLights()
    {
        startColor = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Platform;
        lightRender.material.color = startColor;
        lightRender.transform.localScale = Vector3.one;
        turnedOff = false;
    }

    public void LightsOff(float time)
    {
        if (gameObject.activeInHierarchy)
        {
            // Only the light's z scale tweens to 0; ResetLights and a non-fading LightsOn restore
            // it to 1.
            lightRender.transform.DOScaleZ(0, time).SetEase(Ease.Linear);
        }
    }

    public void LightsOffFlicker()
    {
        if (!turnedOff)
        {
            StartCoroutine(FlickerLight(flickerDuration));
        }
    }

    public void LightsOn(bool fade)
    {
        turnedOff = false;
        if (fade)
        {
            if (gameObject.activeInHierarchy)
            {
                // Fades from the same grey that FlickerLight ends on back to the skin colour over
                // 0.75 seconds.
                StartCoroutine(DoFade(Color.grey * 0.75f, startColor, 0.75f));
            }
        }
        else
        {
            lightRender.material.color = startColor;
            lightRender.transform.localScale = Vector3.one;
        }
    }

    private IEnumerator DoFade(Color from, Color to, float duration)
    {
        float t = 0;
        while (t <= 1)
        {
            lightRender.material.color = Color.Lerp(from, to, t);
            t += Time.deltaTime / duration;
            yield return null;
        }
    }

    private IEnumerator FlickerLight(float duration)
    {
        float t = 0f;
        while (t < 1)
        {
            float flickerStrength = Random.Range(minFlickerStrength, maxFlickerStrength);
            float flickerSpeed = Random.Range(minFlickerSpeed, maxFlickerSpeed);
            lightRender.material.color = startColor * flickerStrength;
            // Each step advances t by the frame time plus the wait. With duration 0.5 and a 0.04 s
            // wait at 60 fps, that is about (0.0167 + 0.04) / 0.5 = 0.11, so the light changes
            // roughly nine times before settling on grey.
            t += (Time.deltaTime + flickerSpeed) / duration;
            yield return new WaitForSeconds(flickerSpeed);
        }

        lightRender.material.color = Color.grey * 0.75f;
        turnedOff = true;
    }
}
