using UnityEngine;

/// <summary>
/// Gives this object's text a dark copy just behind it as a shadow. Whoever changes the text
/// sends "TextChanged" so the shadow follows.
/// </summary>
public class MUI_CreateTextShadow : MonoBehaviour {
	static readonly Vector3 offset = new Vector3(0.03f, -0.03f, 0.01f);
	static readonly Color   color = new Color(0, 0, 0, 0.6f);

	TextMesh shadow;

	void Start() {
		TextChanged();
	}

	public void TextChanged() {
		TextMesh tm = GetComponent<TextMesh>();
		if (shadow == null) {
			GameObject go = new GameObject(name + " shadow");
			go.transform.parent = transform;
			go.transform.localPosition = offset;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			shadow = go.AddComponent<TextMesh>();
			go.AddComponent<MeshRenderer>();
		}
		shadow.font = tm.font;
		shadow.fontSize = tm.fontSize;
		shadow.characterSize = tm.characterSize;
		shadow.lineSpacing = tm.lineSpacing;
		shadow.anchor = tm.anchor;
		shadow.alignment = tm.alignment;
		shadow.color = color;
		shadow.text = tm.text;
	}
}
