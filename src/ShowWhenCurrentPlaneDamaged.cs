/*
 * Shows its renderers and colliders only while the player's plane is damaged and no message box is
 * open. While shown, the object can pulse in scale. The state checks run at most every 0.1
 * seconds, while the pulse runs every frame.
 */
using UnityEngine;

public class ShowWhenCurrentPlaneDamaged : MonoBehaviour
{
	float time;
	bool hidden = false;
	Vector3 scale;

	public bool pulse = true;

	public void Start()
	{		
		Hide();

		// Setting time one second back makes the first Update check state at once.
		time = Time.time - 1;

		scale = transform.localScale;
	}

	public void Update()
	{
		if (pulse && !hidden)
			transform.localScale = scale * (1.0f + Mathf.Sin(Time.time * 3) * 0.2f);

		if (time > Time.time)
			return;

		time = Time.time + 0.1f;

		if (MessageBox.IsOpen())
		{
			Hide();
		}
		else
		if (PlayerPlanes.playerPlane != null && PlayerPlanes.playerPlane.state == PlaneState.damaged)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}
	
	void Hide()
	{
		// Hide and Show return early when nothing changes, so SetVisible runs only on transitions.
		if (hidden)
			return;

		hidden = true;
		
		SetVisible(false);
	}

	void Show()
	{
		if (!hidden)
			return;
		
		hidden = false;
		
		SetVisible(true);
	}

	void SetVisible(bool b)
	{
		Renderer r = GetComponent<Renderer>();

		if (r != null)
			r.enabled = b;

		// Renderers are switched only on this object and its direct children, while the collider
		// lookups below also reach inactive descendants.
		foreach (Transform t in transform)
		{
			r = t.GetComponent<Renderer>();
			
			if (r != null)
				r.enabled = b;
		}

		BoxCollider[] bc = gameObject.GetComponentsInChildren<BoxCollider>(true);
		if (bc != null)
		{
			for (int i = 0; i < bc.Length; i++)
				bc[i].enabled = b;
		}

		MeshCollider[] mc = gameObject.GetComponentsInChildren<MeshCollider>(true);
		if (mc != null)
		{
			for (int i = 0; i < mc.Length; i++)
				mc[i].enabled = b;
		}
	}
}
