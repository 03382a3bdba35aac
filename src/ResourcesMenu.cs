/*
 * The static isOpen flag is true while this menu component is enabled.
 */
using UnityEngine;

public class ResourcesMenu : MonoBehaviour
{
	static public bool isOpen = false;
	
	public void OnEnable()
	{
		isOpen = true;
	}
	
	public void OnDisable()
	{
		isOpen = false;
	}
}
