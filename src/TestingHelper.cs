using UnityEngine;

/// <summary>
/// Tools for the game's testers, present only where a scene carries it. The settings window shows
/// its buttons only to a logged-in tester account.
/// </summary>
public class TestingHelper : MonoBehaviour {
	public static TestingHelper instance;

	public bool immortal;
	public bool showFPS;
	public bool dontUseColorSetup;
	public bool forceNightMission;
	public int  forceMission = -1;
	public bool hideUI;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) instance = null;
	}

	/// <summary>
	/// No tester account exists in this build.
	/// </summary>
	public static bool IsTesterAccountLoggedIn() {
		return false;
	}

	public bool IsUIHidden() {
		return hideUI;
	}

	/// <summary>
	/// Destroys the living enemies of the mission: those of its tasks (objectives), the others, or
	/// both. With reward they count as the player's kills (challenges, achievements).
	/// </summary>
	public static void KillEnemies(bool objectives, bool others, bool reward) {
		foreach (Hull h in FindObjectsOfType<Hull>()) {
			if (h.party != eParty.enemy || !h.IsAlive()) continue;
			if (h.isObjective ? !objectives : !others) continue;
			if (reward) h.HitNoArmor(h.GetHP());
			else h.Bum();
		}
	}
}
