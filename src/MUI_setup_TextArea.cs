using System.Text;
using UnityEngine;

/// <summary>
/// Breaks this object's text into lines of at most lineLength characters: between words, or
/// anywhere in languages written without spaces (MUI_data.lineBreakCH). Calculate is called after
/// the text changes; on a text's background, which has no text of its own, it has nothing to break.
/// </summary>
public class MUI_setup_TextArea : MonoBehaviour {
	public int lineLength = 40;

	public void Calculate() {
		TextMesh tm = GetComponent<TextMesh>();
		if (tm == null) return;
		StringBuilder sb = new StringBuilder();
		foreach (string paragraph in tm.text.Replace("\r\n", "\n").Split('\n')) {
			if (sb.Length > 0) sb.Append('\n');
			int lineStart = sb.Length;
			if (MUI_data.lineBreakCH) {
				foreach (char c in paragraph) {
					if (sb.Length - lineStart >= lineLength) {
						sb.Append('\n');
						lineStart = sb.Length;
					}
					sb.Append(c);
				}
			} else {
				foreach (string word in paragraph.Split(' ')) {
					if (sb.Length > lineStart && sb.Length - lineStart + 1 + word.Length > lineLength) {
						sb.Append('\n');
						lineStart = sb.Length;
					} else if (sb.Length > lineStart) {
						sb.Append(' ');
					}
					sb.Append(word);
				}
			}
		}
		tm.text = sb.ToString();
	}
}
