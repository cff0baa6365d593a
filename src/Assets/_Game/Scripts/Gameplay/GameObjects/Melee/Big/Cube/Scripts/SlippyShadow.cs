/*
 * Keeps a shadow under a target, following its X and Z at the fixed height yPos in LateUpdate, and
 * fades the material between its original colour and fadeOutColor. It starts faded out; FadeIn and
 * FadeOut stop any running fade first, so the latest call wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlippyShadow : MonoBehaviour
{
    [SerializeField] Transform target;
    [SerializeField] Color fadeOutColor;
    Color startColor;
    [SerializeField] MeshRenderer render;
    [SerializeField] float yPos = 2.01f;

    public void Awake()
    {
        if (render == null)
        {
            render = GetComponent<MeshRenderer>();
        }

        startColor = render.material.color;
        render.material.color = fadeOutColor;
    }

    public void LateUpdate()
    {
        if(target != null)
        {
            transform.position = new Vector3(target.position.x, yPos, target.position.z);
        }
    }

    public void FadeIn(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(DoFade(fadeOutColor, startColor, duration));
    }

    public void FadeOut(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(DoFade(startColor, fadeOutColor, duration));
    }

    private IEnumerator DoFade(Color from, Color to, float duration)
    {
        float t = 0;

        while (t <= 1)
        {
            render.material.color = Color.Lerp(from, to, t);
            // With a 0.5 s duration at 60 fps, t grows by about 0.033 per frame, so the fade takes
            // about 30 frames; the assignment after the loop lands exactly on the target, and a
            // duration of 0 ends the fade after one frame.
            t += Time.deltaTime / duration;

            yield return null;
        }
        render.material.color = to;
    }
}
