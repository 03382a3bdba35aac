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

		// Shown only when every token from healAll up to, but not including, _missionTokens is zero.
		for (int i = (int)eToken.healAll; i < (int)eToken._missionTokens; i++)
			if (Premium.GetTokenCount((eToken)i) > 0)
				yield break;
		
		GetComponent<Renderer>().enabled = true;
	}
}
