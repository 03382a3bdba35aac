/*
 * Static singleton for an on-screen message with a background. Show sets the text, makes both
 * parts visible and stores an absolute hide time. LateUpdate then fits the background to the text
 * once and hides both when that time passes. Every static call returns quietly until an instance
 * has run Awake.
 */
using UnityEngine;

public class Message : MonoBehaviour {
	public TextMesh text;
	public GameObject bkg;
	
	static Message inst;
	bool updateBkg=false;
	/// <summary>
	/// Absolute Time.time deadline; Hide pushes it 100000 seconds ahead so LateUpdate does not hide
	/// again.
	/// </summary>
	float time = 30000;
	public void Awake () {
		inst = this;
		if(MissionGenerator.nightMission) {
			text.color = new Color(1f, 1f, 1f, 0.5f);
		}
		Hide();
	}
	public static void Hide () {
		if(inst == null) return;
		inst.time = Time.time+100000;
		inst.bkg.SetActive(false);
		inst.text.gameObject.SetActive(false);
	}
	public static void Show (string t) {
		if(inst == null) return;
		// The default duration is 10000 seconds, so the message stays until it is hidden or
		// replaced.
		Show(t, 10000);
	}
	public static bool IsVisible () {
		if(inst == null) return false;
		return inst.text.gameObject.activeSelf;
	}
	public static void Show (string t, float delay) {
		if(inst == null) return;
		inst.transform.localScale = new Vector3(1, 1, 1);
		inst.time = Time.time+delay;
		inst.text.gameObject.SetActive(true);
		inst.bkg.SetActive(true);
		inst.text.text = t;
		inst.updateBkg = true;
	}
	public void UpdateBkg () {
		updateBkg = false;
		// The background is the text's world bounds plus padding, divided by MUI_data.scale to get
		// a local scale. Both text and background are then moved down by half of that height.
		Vector3 s = inst.text.GetComponent<Renderer>().bounds.size+new Vector3(0.9f, 0.2f, 0);
		s/=MUI_data.scale;
		inst.bkg.transform.localScale = s;
		Vector3 p = inst.text.transform.localPosition;
		p.y = -s.y/2;
		inst.text.transform.localPosition = p;
		p = inst.bkg.transform.localPosition;
		p.y = -s.y/2;
		inst.bkg.transform.localPosition = p;
		if(inst.bkg.activeInHierarchy) {
			inst.bkg.SendMessage("Calculate");
		}
	}
	public void LateUpdate () {
		if(updateBkg)	UpdateBkg();
		// Runs after the resize, so a message shown this frame is sized before any hide check.
		if(time < Time.time) {
			Hide();
		}
	}
}
