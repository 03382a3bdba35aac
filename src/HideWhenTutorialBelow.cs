/*
 * Destroys its object on wake when the tutorial has not yet reached the chosen step.
 */
using UnityEngine;

public class HideWhenTutorialBelow : MonoBehaviour
{
	public eTutorial step;

	public void Awake ()
	{
		if (Tutorial.GetStep() < (int)step)
		{
			Destroy(gameObject);
		}
	}
}
