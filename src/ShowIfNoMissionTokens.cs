using UnityEngine;
using System.Collections;

public class ShowIfNoMissionTokens : MonoBehaviour
{
	void OnEnable()
	{		
		StartCoroutine("Check");
	}
	
	System.Collections.IEnumerator Check()
	{					
		// Waits one frame so token data is ready before checking.
		yield return null;

		GetComponent<Renderer>().enabled = false;
			
		// Shown only when every token from redesignPlane up to, but not including, max is zero.
		for (int i = (int)eToken.redesignPlane; i < (int)eToken.max; i++)
			if (Premium.GetTokenCount((eToken)i) > 0)
				yield break;
		
		GetComponent<Renderer>().enabled = true;
	}
}
