/*
 * Runs one mission scene: it loads the generated location, spawns the player planes, gives the
 * radio briefing, then polls the task list to decide failure, primary completion and an optional
 * secondary phase of clearing every remaining enemy. Statics such as instance, tasks, on and
 * gameOver let other scripts query or end the mission. The polling coroutines stop when gameOver
 * is set or when they hand over to MissionFailed, PrimaryCompleted or EndMission.
 */
using System;
using System.Collections;
using UnityEngine;

public class Mission : MonoBehaviour
{
	/// <summary>
	/// Statics outlive the scene, so they are reset here before any polling coroutine can start.
	/// </summary>
	public void Awake()
	{
		Mission.gameOver = false;
		Mission.instance = this;
		this.primaryCompleted = false;
		Mission.secondaryCompleted = false;
		ColorsList.res = 512;
		this.HideObjectives();
	}

	public void Start()
	{
		base.StartCoroutine(this.StartYielded());
	}

	public IEnumerator StartYielded()
	{
		Mission.on = true;
		RoadVehicle.Reset();
		// Waits frame by frame until the generator has chosen a location; nothing below runs
		// before that.
		while (MissionGenerator.locationPrefab == null)
		{
			yield return null;
		}
		UnityEngine.Object.Instantiate<GameObject>(MissionGenerator.locationPrefab, Vector3.zero, Quaternion.identity);
		Color col = MissionGenerator.GetTownHue();
		Shader.SetGlobalColor("_HueColor", col);
		if (MissionGenerator.areaType == eCondition.desert)
		{
			Weather.SetDesert();
		}
		ColorSetup.Set(MissionGenerator.GetColorSetup());
		FX_Manager.Init();
		SoundManager.Init();
		MissionGenerator.PreloadMaterials();
		base.StartCoroutine(this.SpawnPlayerPlanes());
		Mission.tasks = MissionGenerator.tasks;
		this.SetBridgeParty();
		yield return null;
		yield return null;
		MissionGenerator.SpawnObjects();
		yield return null;
		base.StartCoroutine(this.Idle());
		yield return new WaitForSeconds(2f);
		base.StartCoroutine(this.ShowObjectives());
		yield return new WaitForSeconds(3.5f);
		if (Tutorial.RadioOnMissionStart())
		{
			yield break;
		}
		// solo is true only when a single player plane spawned and no assist is enabled; it is
		// passed on to Premium and Achievements when the reward is claimed.
		if (this.playerPlanesCount > 1 || MissionGenerator.bombersAssist || MissionGenerator.fightersAssist)
		{
			this.solo = false;
			Radio.MessageO(eRadio.orders_intro);
		}
		else
		{
			this.solo = true;
			Radio.MessageO(eRadio.orders_intro_solo);
		}
		// A task's radio file plays only when it differs from the previous one, so repeats in a
		// row play once, and tasks that are neither destroy nor protect reuse the last name and
		// stay silent. For example, destroy A, destroy A, other, protect B plays destroy_A and
		// then protect_B.
		string oldMsg = string.Empty;
		foreach (Task task in Mission.tasks)
		{
			if (task != null)
			{
				string msg = string.Empty;
				if (task.type == eTask.destroyEnemy)
				{
					msg = "destroy_" + task.eType;
				}
				else if (task.type == eTask.protectFriend)
				{
					msg = "protect_" + task.eType;
				}
				else
				{
					msg = oldMsg;
				}
				if (msg != oldMsg)
				{
					Radio.PlayFile(msg);
				}
				oldMsg = msg;
			}
		}
		Radio.MessageO(eRadio.orders_outro);
		if (this.playerPlanesCount > 1)
		{
			Radio.Message(eRadio.pilotCopy);
		}
		else
		{
			Radio.Message(eRadio.pilotCopySolo);
		}
	}

	private IEnumerator SpawnPlayerPlanes()
	{
		this.playerPlanesCount = 0;
		Vector3 pos = new Vector3(0f, 500f, -3000f);
		PlayerPlane[] planes = Player.GetPlanesArray();
		int spawnDist = 100;
		int n = 0;
		foreach (PlayerPlane plane in planes)
		{
			if (plane.state == 1 && plane.HasPilots())
			{
				// The x term reads n before the increment and the y term after it, so the first
				// eligible plane spawns at (0, 520, -3000) and the second at (100, 540, -3000).
				this.SpawnPlayerPlane(plane, pos + new Vector3(n * spawnDist, ++n * 20, 0f));
			}
		}
		// If no plane qualifies, planes[0] spawns regardless of its state or pilots, so the array
		// must not be empty.
		if (n < 1)
		{
			this.SpawnPlayerPlane(planes[0], pos);
		}
		// Token planes fan out to the left, restarting at n = 1, which places them at (-100, 540,
		// -3000), then (-200, 560, -3000).
		n = 1;
		if (MissionGenerator.usePlane1)
		{
			this.SpawnPlayerTokenPlane(0, pos + new Vector3(n++ * -spawnDist, n * 20, 0f));
		}
		if (MissionGenerator.usePlane2)
		{
			this.SpawnPlayerTokenPlane(1, pos + new Vector3(n++ * -spawnDist, n * 20, 0f));
		}
		if (MissionGenerator.usePlane3)
		{
			this.SpawnPlayerTokenPlane(2, pos + new Vector3(n++ * -spawnDist, n * 20, 0f));
		}
		if (MissionGenerator.usePlane4)
		{
			this.SpawnPlayerTokenPlane(3, pos + new Vector3(n++ * -spawnDist, n * 20, 0f));
		}
		yield return null;
		PlaneSteering.instance.NextPlane(false);
		yield break;
	}

	/// <summary>
	/// The plane is built from the Resources/Planes prefab named by prefabID and set up by messages
	/// its components must receive. A colorID of -1 selects the custom colorSetup instead of a
	/// preset. Below three finished missions, the plane keeps heading 0 and its spawn point.
	/// </summary>
	private void SpawnPlayerPlane(PlayerPlane pp, Vector3 pos)
	{
		this.playerPlanesCount++;
		GameObject go = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("Planes/" + pp.prefabID) as GameObject, pos, Quaternion.identity);
		go.GetComponent<Hull>().party = eParty.friend;
		if (pp.colorID == -1)
		{
			go.SendMessage("SetColorSetup", pp.colorSetup);
		}
		else
		{
			go.SendMessage("SetColorID", pp.colorID);
		}
		go.SendMessage("SetPlayerPlane", pp);
		go.SendMessage("SetPlayerTeam");
		go.SendMessage("ApplyPilots", pp);
		PlaneSteering.AddPlane(go.GetComponent<PlaneBody>());
		go.SendMessage("SetHeading", 0f);
		if (Player.finishedMissions < 3)
		{
			return;
		}
		Vector3 warp = go.transform.position;
		// Morning weather shifts the formation 2500 right and turns it -50; sunset weather, 2500
		// left and +50; noon weather 1000 right and -20.
		if (MissionGenerator.weather < eWeather.noon)
		{
			go.SendMessage("SetHeading", -50f);
			warp.x = go.transform.position.x + 2500f;
		}
		else if (MissionGenerator.weather > eWeather.noonCloudy)
		{
			go.SendMessage("SetHeading", 50f);
			warp.x = go.transform.position.x - 2500f;
		}
		else
		{
			go.SendMessage("SetHeading", -20f);
			warp.x = go.transform.position.x + 1000f;
		}
		go.transform.position = warp;
	}

	/// <summary>
	/// Works like SpawnPlayerPlane for the premium token plane at index t, made an ace with all
	/// upgrades and given no player data or pilots.
	/// </summary>
	private void SpawnPlayerTokenPlane(int t, Vector3 pos)
	{
		this.playerPlanesCount++;
		GameObject go = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("Planes/" + Premium.GetTokenPlane(t)) as GameObject, pos, Quaternion.identity);
		go.GetComponent<Hull>().party = eParty.friend;
		go.SendMessage("SetPlayerTeam");
		go.SendMessage("SetAce");
		go.SendMessage("AllUpgrades");
		PlaneSteering.AddPlane(go.GetComponent<PlaneBody>());
		go.SendMessage("SetHeading", 0f);
		if (Player.finishedMissions < 3)
		{
			return;
		}
		Vector3 warp = go.transform.position;
		if (MissionGenerator.weather < eWeather.noon)
		{
			go.SendMessage("SetHeading", -50f);
			warp.x = go.transform.position.x + 2500f;
		}
		else if (MissionGenerator.weather > eWeather.noonCloudy)
		{
			go.SendMessage("SetHeading", 50f);
			warp.x = go.transform.position.x - 2500f;
		}
		else
		{
			go.SendMessage("SetHeading", -20f);
			warp.x = go.transform.position.x + 1000f;
		}
		go.transform.position = warp;
	}

	/// <summary>
	/// Later bridge tasks override earlier ones. Any other bridge task type clears isObjective but
	/// keeps the party set by an earlier task.
	/// </summary>
	public void SetBridgeParty()
	{
		Bridge.party = eParty.none;
		for (int i = 0; i < Mission.tasks.Length; i++)
		{
			if (Mission.tasks[i] != null && Mission.tasks[i].bridge)
			{
				Bridge.isObjective = false;
				if (Mission.tasks[i].type == eTask.destroyEnemy)
				{
					Bridge.party = eParty.enemy;
					Bridge.isObjective = true;
				}
				else if (Mission.tasks[i].type == eTask.protectFriend)
				{
					Bridge.party = eParty.friend;
					Bridge.isObjective = true;
				}
			}
		}
	}

	public void OnDestroy()
	{
		Mission.on = false;
	}

	public IEnumerator Idle()
	{
		// There is a 5-second grace period, then a check every 2.1 seconds; the loop exits after
		// handing off, so MissionFailed or PrimaryCompleted starts at most once per Idle.
		yield return new WaitForSeconds(5f);
		for (;;)
		{
			yield return new WaitForSeconds(2.1f);
			if (Mission.gameOver)
			{
				break;
			}
			eTaskResult result = this.Evaluate();
			if (result == eTaskResult.failed)
			{
				base.StartCoroutine(this.MissionFailed());
				break;
			}
			if (result == eTaskResult.completed)
			{
				base.StartCoroutine(this.PrimaryCompleted());
				break;
			}
		}
		yield break;
	}

	public IEnumerator SecondaryCheck()
	{
		for (;;)
		{
			yield return new WaitForSeconds(2.1f);
			if (Mission.gameOver)
			{
				break;
			}
			eTaskResult result = this.Evaluate();
			if (result == eTaskResult.failed)
			{
				base.StartCoroutine(this.MissionFailed());
				break;
			}
			// Unlike Idle, success here requires that no enemies at all remain, whatever the task
			// results; failure still comes from Evaluate.
			if (HullManager.CountEnemy() < 1)
			{
				Mission.secondaryCompleted = true;
				this.EndMission();
				break;
			}
		}
		yield break;
	}

	public static int GetTargetsCount()
	{
		int count = 0;
		foreach (Task task in Mission.tasks)
		{
			if (task != null && task.type == eTask.destroyEnemy)
			{
				count += task.GetCount();
			}
		}
		return count;
	}

	/// <summary>
	/// Setting gameOver makes each polling coroutine quit at its next wake-up, and both statics go
	/// through instance, so a Mission must already have run Awake.
	/// </summary>
	public static void PrepareGameOver()
	{
		Mission.gameOver = true;
		Mission.instance.HideObjectives();
	}

	public static void GameOver()
	{
		Mission.instance.CancelHiddenUiMode();
		Mission.instance.failText.text = Trl.Get("tFailReason_PlaneDestroyed");
		Mission.instance.failButton.SendMessage("Click");
	}

	public void HideObjectives()
	{
		this.goalText.text = string.Empty;
		foreach (Renderer renderer in this.goalSymbol)
		{
			renderer.enabled = false;
		}
	}

	/// <summary>
	/// Redraws the objective list every 1.123 seconds so the counts follow destroyed units: one
	/// text line per task that has text, with symbols only for the first five.
	/// </summary>
	public IEnumerator ShowObjectives()
	{
		this.goalText.text = string.Empty;
		if (MissionGenerator.nightMission)
		{
			this.goalText.color = new Color(1f, 1f, 1f, 0.5f);
		}
		this.stopObjectives = false;
		foreach (Renderer renderer in this.goalSymbol)
		{
			renderer.enabled = false;
		}
		for (;;)
		{
			yield return new WaitForSeconds(1.123f);
			if (this.stopObjectives || Mission.gameOver)
			{
				break;
			}
			this.goalText.text = string.Empty;
			foreach (Renderer renderer in this.goalSymbol)
			{
				renderer.enabled = false;
			}
			int slot = 0;
			int objectiveEnemies = 0;
			for (int i = 0; i < Mission.tasks.Length; i++)
			{
				if (Mission.tasks[i] != null)
				{
					if (Mission.tasks[i].type == eTask.destroyEnemy)
					{
						objectiveEnemies += Mission.tasks[i].GetCount();
					}
					string txt = Mission.tasks[i].GetText();
					if (txt != string.Empty)
					{
						this.goalText.text = this.goalText.text + "     " + txt + "\n";
						if (slot < 5)
						{
							this.goalSymbol[slot].enabled = true;
							// The x offset selects a quarter of the texture; for example, symbol 2
							// gives 0.5.
							this.goalSymbol[slot].material.mainTextureOffset = new Vector2(0.25f * TaskTemplate.GetSymbol(Mission.tasks[i].eType), 0f);
							if (Mission.tasks[i].type == eTask.protectFriend)
							{
								this.goalSymbol[slot].material.SetColor("_Color", Radar.c[5]);
							}
							else
							{
								this.goalSymbol[slot].material.SetColor("_Color", Radar.c[6]);
							}
						}
						slot++;
					}
				}
			}
			// With fewer than four objectives, the slot after the last one shows the bonus line,
			// counting objective plus non-objective enemies; the increment leaves one empty
			// slot before it.
			if (slot < 4)
			{
				int nonObjectiveEnemies = HullManager.CountNonObjectiveEnemy();
				this.goalSymbol[slot++].enabled = false;
				this.goalSymbol[slot].enabled = true;
				this.goalSymbol[slot].material.mainTextureOffset = new Vector2(0f, 0f);
				this.goalSymbol[slot].material.SetColor("_Color", Radar.c[2]);
				this.goalText.text = this.goalText.text + Trl.Get("tSecondaryObjective") + "\n     " + Trl.GetFormat("tDestroyAllEnemies", string.Empty + (objectiveEnemies + nonObjectiveEnemies).ToString());
			}
		}
		yield break;
	}

	public IEnumerator ShowSecondaryObjectives()
	{
		this.goalText.text = string.Empty;
		this.stopObjectives = false;
		foreach (Renderer renderer in this.goalSymbol)
		{
			renderer.enabled = false;
		}
		for (;;)
		{
			yield return new WaitForSeconds(1.123f);
			if (this.stopObjectives || Mission.gameOver)
			{
				break;
			}
			foreach (Renderer renderer in this.goalSymbol)
			{
				renderer.enabled = false;
			}
			this.goalSymbol[0].enabled = false;
			this.goalSymbol[1].enabled = true;
			this.goalSymbol[1].material.mainTextureOffset = new Vector2(0f, 0f);
			this.goalSymbol[1].material.SetColor("_Color", Radar.c[2]);
			this.goalText.text = Trl.Get("tSecondaryObjective") + "\n     " + Trl.GetFormat("tDestroyAllEnemies", string.Empty + HullManager.CountEnemy().ToString());
		}
		yield break;
	}

	/// <summary>
	/// Waits one second, then shows the reason stored by Evaluate, unless a scene load has already
	/// begun.
	/// </summary>
	public IEnumerator MissionFailed()
	{
		this.stopObjectives = true;
		this.HideObjectives();
		yield return new WaitForSeconds(1f);
		if (MUI_click_LoadScene_Fade.IsLoading())
		{
			yield break;
		}
		this.CancelHiddenUiMode();
		this.failText.text = this.reason;
		this.failButton.SendMessage("Click");
		yield break;
	}

	/// <summary>
	/// primaryCompleted is set only after the 3-second pause. If enemies remain, the question
	/// window opens; with none left, the secondary objective counts as done at once.
	/// </summary>
	public IEnumerator PrimaryCompleted()
	{
		this.HideObjectives();
		this.stopObjectives = true;
		yield return new WaitForSeconds(3f);
		if (MUI_click_LoadScene_Fade.IsLoading())
		{
			yield break;
		}
		this.primaryCompleted = true;
		if (HullManager.CountEnemy() > 0)
		{
			this.CancelHiddenUiMode();
			this.questionButton.SendMessage("Click");
		}
		else
		{
			Mission.secondaryCompleted = true;
			this.EndMission();
		}
		yield break;
	}

	/// <summary>
	/// Starts the secondary phase. secondaryCompleted stays false until SecondaryCheck finds no
	/// enemies left.
	/// </summary>
	public void ContinueMission()
	{
		Mission.secondaryCompleted = false;
		MissionGenerator.SpawnSecondaryFighters(2);
		MissionGenerator.SpawnSecondaryFighters(2);
		base.StartCoroutine(this.SecondaryCheck());
		base.StartCoroutine(this.ShowSecondaryObjectives());
	}

	/// <summary>
	/// Returns immediately if a scene load is under way. Otherwise it fills the reward labels,
	/// picks the protect message if any protectFriend task exists, and opens the complete window.
	/// </summary>
	public void EndMission()
	{
		if (MUI_click_LoadScene_Fade.IsLoading())
		{
			return;
		}
		this.stopObjectives = true;
		this.Print();
		bool protective = false;
		foreach (Task task in Mission.tasks)
		{
			if (task != null && task.type == eTask.protectFriend)
			{
				protective = true;
			}
		}
		Radio.Stop();
		if (protective)
		{
			Radio.Message(eRadio.missionCompleteProtect);
		}
		else
		{
			Radio.Message(eRadio.missionCompleteAttack);
		}
		this.CancelHiddenUiMode();
		this.completeButton.SendMessage("Click");
		MUI_Sound.Play(MUI_Sound.eSound.missionCompleted);
	}

	public void Condition_IsBaseGoldReward(ShowWhenScriptConditionResult result)
	{
		// True when the gold reward exceeds the premium share, or, for a normal mission, when it
		// is above zero.
		result.ret = MissionGenerator.reward[0] > ((!MissionGenerator.IsPremiumMission()) ? 0 : MissionGenerator.GetPremiumMissionOrModeGoldReward());
	}

	public void Print()
	{
		if (Platform.paidGame)
		{
			this.textLabelPremium.text = Trl.Get("tRewardPremium_paid");
		}
		// reward needs at least nine labels: slots 0 to 7 reset to "0" where assigned, slots 0 to
		// 3 get the raw totals, and slots 3 to 8 must be assigned because they are written
		// directly.
		int i = 8;
		while (i-- > 0)
		{
			if (this.reward[i] != null)
			{
				this.reward[i].text = "0";
			}
		}
		i = 4;
		while (i-- > 0)
		{
			if (this.reward[i] != null)
			{
				this.reward[i].text = string.Empty + MissionGenerator.reward[i];
			}
		}
		// Gold is split in two: a total of 120 with a premium share of 50 shows 70 in slot 0 and
		// 50 in slot 7.
		if (MissionGenerator.IsPremiumMission())
		{
			if (this.reward[0] != null)
			{
				this.reward[0].text = string.Empty + (MissionGenerator.reward[0] - MissionGenerator.GetPremiumMissionOrModeGoldReward());
			}
			this.reward[7].text = string.Empty + MissionGenerator.GetPremiumMissionOrModeGoldReward();
		}
		// Slot 6 shows the no-damage 10 taken out of slot 3's figure; MissionGenerator.reward[3]
		// itself is unchanged.
		if (MUI_data.Get(eCheck.noDamage))
		{
			this.reward[3].text = string.Empty + (MissionGenerator.reward[3] - 10);
			this.reward[6].text = "10";
		}
		// The bonus is added to the totals after slots 1 and 3 were written, so those labels show
		// the pre-bonus values while slots 4 and 5 show the bonus; every call to Print adds it
		// again.
		if (Mission.secondaryCompleted)
		{
			this.reward[4].text = "50";
			this.reward[5].text = "5";
			MissionGenerator.reward[1] += 50;
			MissionGenerator.reward[3] += 5;
		}
		this.reward[8].text = "-" + Player.BaseCost();
	}

	public void ClaimMissionReward()
	{
		Debug.Log("ClaimMissionReward");
		Player.EndMission();
		if (MissionGenerator.IsPremiumMission())
		{
			Premium.FinishedPremiumMission();
		}
		Premium.EndMission(this.solo);
		Achievements.EndMission(this.solo);
		DailyReward.FinishedMission();
		AdsManager.FinishedMission();
		Mechanic.ShowNoDamagedPlanesText();
		// Plane HP is written back only once the tutorial is finished.
		if (Tutorial.IsFinished())
		{
			PlaneSteering.ApplyPlanesHP();
		}
		Player.Save();
	}

	/// <summary>
	/// Works in two passes. Any task failing GetResult(true) ends the evaluation as failed and
	/// stores its reason. Otherwise any destroyEnemy task still at none keeps the mission running,
	/// and everything else counts as completed, including unresolved protect tasks or a list of
	/// nulls. For example, one completed destroy task and one protect task at none give completed.
	/// </summary>
	public eTaskResult Evaluate()
	{
		int i = 0;
		eTaskResult result = eTaskResult.none;
		for (i = 0; i < Mission.tasks.Length; i++)
		{
			if (Mission.tasks[i] != null)
			{
				result = Mission.tasks[i].GetResult(true);
				if (result == eTaskResult.failed)
				{
					this.reason = Mission.tasks[i].GetReason();
					return eTaskResult.failed;
				}
			}
		}
		for (i = 0; i < Mission.tasks.Length; i++)
		{
			if (Mission.tasks[i] != null)
			{
				result = Mission.tasks[i].GetResult(false);
				if (result == eTaskResult.none && Mission.tasks[i].type == eTask.destroyEnemy)
				{
					return eTaskResult.none;
				}
			}
		}
		return eTaskResult.completed;
	}

	private void OnSkipTutorial()
	{
		Tutorial.SkipTutorial();
		Player.Save();
	}

	/// <summary>
	/// Every path that opens a result window calls this first.
	/// </summary>
	private void CancelHiddenUiMode()
	{
		if (this.hiddenUIWindow != null && this.hiddenUIWindow.activeSelf)
		{
			this.hiddenUIWindow.SetActive(false);
		}
	}

	public TextMesh goalText;

	public Renderer[] goalSymbol;

	public TextMesh failText;

	public TextMesh scoreText;

	public TextMesh[] reward;

	public TextMesh textLabelPremium;

	public GameObject failButton;

	public GameObject completeButton;

	public GameObject questionButton;

	public GameObject hiddenUIWindow;

	private string reason = string.Empty;

	public static Mission instance;

	public bool primaryCompleted;

	public static bool secondaryCompleted;

	private bool solo;

	/// <summary>
	/// Holds the same array as MissionGenerator.tasks; entries may be null and are skipped
	/// everywhere.
	/// </summary>
	public static Task[] tasks;

	private bool stopObjectives;

	public static bool on = false;

	private int playerPlanesCount;

	private static bool gameOver;
}
