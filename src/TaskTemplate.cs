using UnityEngine;

/// <summary>
/// One task of a mission prefab: what to do (type) with which kind of target (eType), num targets
/// per wave over waves waves.
/// </summary>
public class TaskTemplate : MonoBehaviour
{
	public eTask type = eTask.destroyEnemy;
	public eqType eType = eqType.fighter;
	public int num = 1;
	public int waves = 1;

	public bool IsOffensive() { return type == eTask.destroyEnemy; }

	public string GetText() { return GetText(type, eType, num * waves); }

	/// <summary>
	/// The objective line, e.g. "Destroy fighters: 6"; tasks to ignore have none.
	/// </summary>
	public static string GetText(eTask type, eqType eType, int count)
	{
		if (type != eTask.destroyEnemy && type != eTask.protectFriend) return string.Empty;
		return Trl.GetFormat("tTask_" + type, Trl.Get("t" + eType), "" + count);
	}

	/// <summary>
	/// Cell of the objective symbol strip (0.25 wide each): 1 fighters, 2 bombers, 3 anything else;
	/// 0 is the bonus objective's.
	/// </summary>
	public static int GetSymbol(eqType eType)
	{
		if (eType == eqType.fighter) return 1;
		if (eType == eqType.hBomber || eType == eqType.tBomber) return 2;
		return 3;
	}

	/// <summary>
	/// The briefing's general order: attack or defend, in the air, on the ground, at sea or a town.
	/// </summary>
	public static string GetTaskGeneral(eTask type, eqType eType)
	{
		string side = (type == eTask.destroyEnemy || type == eTask.ignoreEnemy) ? "Attack" : "Defend";
		if (eType < eqType._____VEHICLES__) return side + "Air";
		if (eType < eqType._____SHIPS__) return side + "Ground";
		if (eType < eqType._____STRUCTURES__) return side + "Naval";
		return side + "Town";
	}

	/// <summary>
	/// The briefing line about the target itself; tasks to ignore have none.
	/// </summary>
	public static string GetTaskBriefing(eTask type, eqType eType)
	{
		if (type != eTask.destroyEnemy && type != eTask.protectFriend) return string.Empty;
		return "Briefing_" + type + "_" + eType;
	}

	public void UpdateName()
	{
		gameObject.name = type + "_" + eType + "_" + num + "x" + waves;
	}
}
