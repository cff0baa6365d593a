using UnityEngine;
using DG.Tweening;
using System;

public class DifficultyManager : MonoBehaviour {

	#region Fields 
	[SerializeField]
	private Ease diffEase;
	
	[SerializeField]
	private float[] diffuclties;
	#endregion

	#region Properties
	/**Static reference to this script, so we can access from anywhere**/
	private static DifficultyManager instance;
	/**static referehnce to the difficulty at different stages, such as obstacle spawning**/
	public static DifficultyManager Instance{

		get{
			return instance;
		}
	}

	public float CurrentDifficulty { get; private set;}
	#endregion

	private int currentIndex;

	public Action<int> OnDifficultyIncreased;

	#region Unity methods

	/// <summary>
	/// diffuclties needs at least one entry; index 0 is the starting difficulty.
	/// </summary>
	void Awake(){		

		instance = this;

		//Inital difficulty 		
		CurrentDifficulty = diffuclties[currentIndex];

		RestartManager.Instance.OnRestart += RestartMe;
	}
	#endregion

	/// <summary>
	/// Tweens are tagged with this, so killing by target stops an unfinished ramp before the reset.
	/// </summary>
	private void RestartMe()
	{
		currentIndex = 0;
		DOTween.Kill(this);
		CurrentDifficulty = diffuclties[currentIndex];
	}

	/**
	 * Increases difficulty to the next configured step
	 */
	public void IncreaseDifficulty(){
		// The index keeps counting past the end; further calls then do nothing until restart.
		currentIndex++;

		if (currentIndex >= diffuclties.Length){
            return;
        }

        if (OnDifficultyIncreased != null)
            OnDifficultyIncreased(currentIndex);

		// Eases from the current value over one second. Example: steps 1 and 1.5 move
		// CurrentDifficulty from 1 to 1.5.
		DOTween.To(UpdateDifficulty, CurrentDifficulty, diffuclties[currentIndex], 1.0f).SetEase(diffEase).SetTarget(this);
	}

    private void UpdateDifficulty(float newDifficulty)
    {
        CurrentDifficulty = newDifficulty;
    }

}
