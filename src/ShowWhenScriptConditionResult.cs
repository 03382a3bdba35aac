using UnityEngine;

/// <summary>
/// Shows this object (its renderers and colliders, children included) only while a condition
/// holds. On enable it sends the condition function to the target with itself; the function
/// answers in ret.
/// </summary>
public class ShowWhenScriptConditionResult : MonoBehaviour {
	public GameObject target;
	public string     function = "";

	[HideInInspector]
	public bool ret;

	void OnEnable() {
		ret = false;
		target.SendMessage(function, this);
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.enabled = ret;
		foreach (Collider c in GetComponentsInChildren<Collider>(true)) c.enabled = ret;
	}
}
