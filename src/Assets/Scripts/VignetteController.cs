using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class VignetteController : MonoBehaviour {

	public static VignetteController Instance;
	#region Fields  

	[SerializeField]
	private Image vignetteImage;

    #endregion

    private void Awake()
    {
        Instance = this;
    }
    public void SetAlpha(float endValue, float duration)
    {
        // Kill any running fade first so two tweens never drive the alpha at once.
        vignetteImage.DOKill();
        vignetteImage.DOFade(endValue, duration).SetEase(Ease.Linear);
    }

}
