/*
 * Component whose Start and Update are empty, so it has no effect.
 */
using UnityEngine;

public class Party : MonoBehaviour {	
	public void Start () {
	}
	
	public void Update () {
	}
}
