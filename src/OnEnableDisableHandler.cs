/*
 * Logs a debug message each time this component is enabled or disabled.
 */
using UnityEngine;

public class OnEnableDisableHandler : MonoBehaviour {
    private void OnEnable() {
        Debug.Log("OnEnable");
    }
    private void OnDisable() {
        Debug.Log("OnDisable");
    }
}
