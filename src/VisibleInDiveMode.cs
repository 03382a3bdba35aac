/*
 * Each frame, shows the renderer only in dive mode when show is true, or only outside dive mode
 * when show is false, and applies the same state to the collider.
 */
using UnityEngine;

/// <summary>
/// View in dive mode.
/// </summary>
public class VisibleInDiveMode : MonoBehaviour {
	Renderer _renderer;
	Collider _collider;
	public bool show = true;

	void Start () {
		_renderer = GetComponent< Renderer >();
		_collider = GetComponent<Collider>();
	}
	
	void Update () {
		if(show) {
			_renderer.enabled = PlaneSteering.IsDiveMode();
			// The collider is skipped when absent and left as it is while in-game button colliders
			// are disabled.
			if(_collider != null && PlaneSteering.AreInGameButtonsCollidersEnabled())
				_collider.enabled = PlaneSteering.IsDiveMode();
		} else {
			_renderer.enabled = !PlaneSteering.IsDiveMode();
			if(_collider != null && PlaneSteering.AreInGameButtonsCollidersEnabled())
				_collider.enabled = !PlaneSteering.IsDiveMode();
		}
			
	}
}
