/*
 * Oscillates local position on each axis by the sine of elapsed time times speed, scaled by delta.
 * It also spins at constant per-axis rotation speeds in degrees per second.
 */
using UnityEngine;

public class TransformAnimation : MonoBehaviour {
	
	public float positionSpeedX = 0;
	public float positionSpeedY = 0;	
	public float positionSpeedZ = 0;
	
	public float positionDeltaX = 0;
	public float positionDeltaY = 0;	
	public float positionDeltaZ = 0;
		
	public float rotationSpeedX = 0;
	public float rotationSpeedY = 0;	
	public float rotationSpeedZ = 0;
	
	float deltaTimeSum= 0;	
	
	Vector3 prevOffset;
	
	// Update is called once per frame
	public void Update () {
		deltaTimeSum += Time.deltaTime;
		
		if(positionSpeedX != 0 || positionSpeedY != 0 || positionSpeedZ != 0)
		{
			Vector3 offset = Vector3.zero;
			offset.x = Mathf.Sin(deltaTimeSum * positionSpeedX) * positionDeltaX;
			offset.y = Mathf.Sin(deltaTimeSum * positionSpeedY) * positionDeltaY;
			offset.z = Mathf.Sin(deltaTimeSum * positionSpeedZ) * positionDeltaZ;
			
			// Only the change since the last frame is added, so other movement is kept. With speed
			// 2 and delta 0.5, x swings between -0.5 and 0.5 around its start.
			this.transform.localPosition += offset - prevOffset;
			
			prevOffset = offset;
		}
		
		if(rotationSpeedX!=0 || rotationSpeedY!=0 || rotationSpeedZ!=0)
		{
			this.transform.Rotate(rotationSpeedX * Time.deltaTime, rotationSpeedY * Time.deltaTime, rotationSpeedZ * Time.deltaTime);
		}	
	}
}
