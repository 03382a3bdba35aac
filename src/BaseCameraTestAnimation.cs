/*
 * Holds camera animation tuning values for the Inspector; its only method, Start, is empty.
 */
using UnityEngine;

public class BaseCameraTestAnimation : MonoBehaviour {
	
	public int num;
	public float rotateSpeed;
	public float zoomSpeed;
	public float zoomMin;
	public float zoomMax;
	public float viewAngleSpeed;
	public float viewAngleMin;
	public float viewAngleMax;
	
	// Use this for initialization
	void Start () {
	
	}
	
}
