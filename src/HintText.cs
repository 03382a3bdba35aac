/*
 * Shows Fade's current hint on the TextMesh, optionally picking a new hint whenever the object is
 * enabled and announcing TextChanged.
 */
using UnityEngine;

public class HintText : MonoBehaviour
{
	public bool changeOnEnable = false;

	public void Awake()
	{
		GetComponent<TextMesh>().text = Fade.text;
	}


	public void OnEnable()
	{
		if (!changeOnEnable)
			return;

		Fade.ChangeHint();

		GetComponent<TextMesh>().text = Fade.text;

		gameObject.SendMessage("TextChanged");
	}
}
