using UnityEngine;
using DG.Tweening;
using System;

public class Difficultymanager : MonoBehaviour {

	#region Fields 
	[SerializeField]
	private Ease diffEase;
	
	[SerializeField]
	private float[] diffuclties;
	#endregion

	#region Properties
	/**Static reference to this script, so we can access from anywhere**/
	private static Difficultymanager instance;
	/**static referehnce to the difficulty at different stages, such as obstacle spawning**/
	public static Difficultymanager Instance{

		get{
			return instance;
		}
	}

	public float CurrentDiffculty { get; private set;}
	#endregion

	private int currentIndex;

	public Action<int> OnDifficultyIncreased;

	#region Unity methods

	void Awake(){		

		instance = this;

		//Inital difficulty 		
		CurrentDiffculty = diffuclties[currentIndex];

		RestartManager.Instance.OnRestart += RestartMe;
	}
	#endregion

	private void RestartMe()
	{
		currentIndex = 0;
		CurrentDiffculty = diffuclties[currentIndex];
	}

	/**
	 * Increases difficulty to the next configured step
	 */
	public void IncreaseDifficulty(){
		currentIndex++;

		if (currentIndex >= diffuclties.Length){
            return;
        }

        if (OnDifficultyIncreased != null)
            OnDifficultyIncreased(currentIndex);

		DOTween.To(UpdateDifficulty, CurrentDiffculty, diffuclties[currentIndex], 1.0f).SetEase(diffEase);
	}

    private void UpdateDifficulty(float newDifficulty)
    {
        CurrentDiffculty = newDifficulty;
    }

}
