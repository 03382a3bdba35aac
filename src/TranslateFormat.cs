/*
 * Replaces a TextMesh's text with Trl.GetFormat of the first text seen and param, then sends
 * TextChanged. TranslateFromStart captures the current text again first.
 */
using UnityEngine;

public class TranslateFormat : MonoBehaviour
{	
	public string param = string.Empty;
	string oryginalText = string.Empty;
	
	public void Start()
	{
		Translate();
	}
	
	public void Translate()
	{
		TextMesh tm = this.GetComponent<TextMesh>();     
		
		if(tm == null)
			return;
		
		if(oryginalText == string.Empty)
			oryginalText = tm.text;
		
		tm.text = Trl.GetFormat(oryginalText, param);
		
		tm.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	public void TranslateFromStart()
	{
		TextMesh tm = GetComponent<TextMesh>();
		oryginalText = tm.text;
		Translate();
	}
}
