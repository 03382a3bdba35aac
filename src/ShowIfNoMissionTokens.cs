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
			
		// Shown only when every token from callBombers up to, but not including, num is zero.
		for (int i = (int)eToken.callBombers; i < (int)eToken.num; i++)
			if (Premium.GetTokenCount((eToken)i) > 0)
				yield break;
		
		GetComponent<Renderer>().enabled = true;
	}
}
