/*
 * Erases all saved PlayerPrefs, then applies texture skin 0 so the visuals match the wiped save.
 */
using DG.Tweening;
using UnityEngine;
using DraraLix.Core;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class ResetPlayerPrefs : MonoBehaviour
{
    public void ResetPrefs()
    {
        PlayerPrefs.DeleteAll();
        SkinManager.Instance.ApplyTextureSkin(0);
    }
}
