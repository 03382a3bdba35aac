/*
 * Sets a TextMesh's text to Trl.Get of the first text seen, so repeated calls translate that
 * stored source and not already translated text.
 */
using UnityEngine;

public class Translate : MonoBehaviour {
	string oryginalText = string.Empty;

	// Use this for initialization
	public void Start () {
		TranslateText();
	}
	
	public void TranslateText() {
		TextMesh tm = GetComponent<TextMesh>();
		if (!tm) return;
		if (oryginalText == string.Empty) {
			oryginalText = tm.text;
		}
		tm.text = Trl.Get(oryginalText);
		tm.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Recaptures the current text as the new source first.
	/// </summary>
	public void TranslateFromStart() {
		TextMesh tm = GetComponent<TextMesh>();
		oryginalText = tm.text;
		TranslateText();
	}
}
