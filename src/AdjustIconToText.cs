/*
 * Moves this object horizontally to sit beside a text object once the frame ends, on its left or
 * right, with a margin scaled by MUI_data.scale.
 */
using UnityEngine;
using System.Collections;

public class AdjustIconToText : MonoBehaviour {

	public GameObject textObject;

	public bool toLeft;

	public float margin;

	public void OnEnable() {
		StartCoroutine(AdjustToText());
	}

	public IEnumerator AdjustToText () {
		yield return new WaitForEndOfFrame();
		GameObject txtObject = textObject;
		if(txtObject == null){
			// With no text object set, the parent is used.
			txtObject = gameObject.transform.parent.gameObject;
		}

		if(gameObject.GetComponent<Renderer>() != null && txtObject != null && txtObject.GetComponent<Renderer>() != null){

			Vector3 pos = gameObject.transform.position;

			if(toLeft){
				// Takes the text's centre minus both half widths: a text at x 5 with width 4, an
				// icon of width 2 and margin 0 give x 2.
				pos.x = txtObject.transform.position.x - txtObject.GetComponent<Renderer>().bounds.size.x / 2 - gameObject.GetComponent<Renderer>().bounds.size.x / 2 - margin * MUI_data.scale;
			} else {
				pos.x = txtObject.GetComponent<Renderer>().bounds.max.x +  gameObject.GetComponent<Renderer>().bounds.size.x / 2 + margin * MUI_data.scale;
			}

			gameObject.transform.position = pos;
		}
	}
}
