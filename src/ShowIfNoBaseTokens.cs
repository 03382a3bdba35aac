using UnityEngine;
using System.Collections;

public class ShowIfNoBaseTokens : MonoBehaviour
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

		// Shown only when every token from crewToken up to, but not including, livery is zero.
		for (int i = (int)eToken.crewToken; i < (int)eToken.livery; i++)
			if (Premium.GetTokenCount((eToken)i) > 0)
				yield break;
		
		GetComponent<Renderer>().enabled = true;
	}
}
