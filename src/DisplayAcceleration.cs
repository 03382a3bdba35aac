using UnityEngine;

/// <summary>
/// Shows the raw accelerometer x, y and z on three lines, updated every frame.
/// </summary>
public class DisplayAcceleration : MonoBehaviour {

	private TextMesh tm;
	// Use this for initialization
	void Start () {
		tm = gameObject.GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		tm.text = Input.acceleration.x+"\n"
			+Input.acceleration.y+"\n"
			+Input.acceleration.z;
	}
}
