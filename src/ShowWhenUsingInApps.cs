/*
 * Without in-app purchases enabled, Awake hides this object, or destroys it when destroyIfNotShow
 * is set.
 */
using UnityEngine;


public class ShowWhenUsingInApps : MonoBehaviour
{
	public bool destroyIfNotShow = false;
	
	void Awake()
	{
		if(!Platform.useIAP)
		{
			if(destroyIfNotShow)
				Destroy(this.gameObject);
			else
				this.gameObject.SetActive(false);			
		}
	}
}
