using UnityEngine;

/// <summary>
/// One task of the running mission, made by MissionGenerator from a TaskTemplate. Its targets are
/// the squadron's units, the train's or convoy's cars, the bridge, or the marked (Factory)
/// buildings of the town or base.
/// </summary>
public class Task
{
	public eTask type;
	public eqType eType;
	public int num;
	public Squadron squadron;
	public bool convoy, train, bridge, factory, airfield, aa;

	/// <summary>
	/// The result already reported on the radio, so each is reported once.
	/// </summary>
	private eTaskResult reported = eTaskResult.none;

	public void Reset()
	{
		reported = eTaskResult.none;
	}

	/// <summary>
	/// Targets still standing, with the waves not yet sent.
	/// </summary>
	public int GetCount()
	{
		if (train) return TrainSetup.currentCars;
		if (convoy) return ConvoySetup.currentCars;
		if (bridge) return Bridge.count;
		if (squadron != null) return squadron.GetCount();
		if (factory || airfield || aa)
		{
			int n = 0;
			foreach (Factory f in Object.FindObjectsOfType<Factory>())
			{
				Hull h = Hull.Get(f.transform);
				if (h != null && h.IsAlive()) n++;
			}
			return n;
		}
		return 0;
	}

	/// <summary>
	/// A destroy task is completed once no target is left; a protect task fails once none is left.
	/// With radio, a new result is reported.
	/// </summary>
	public eTaskResult GetResult(bool radio)
	{
		eTaskResult result = eTaskResult.none;
		if (type == eTask.destroyEnemy && GetCount() < 1) result = eTaskResult.completed;
		if (type == eTask.protectFriend && GetCount() < 1) result = eTaskResult.failed;

		if (radio && result != eTaskResult.none && result != reported)
		{
			reported = result;
			if (result == eTaskResult.completed) Radio.Message(eRadio.objectiveFulfilled);
			else Radio.Message(eType == eqType.ourBase ? eRadio.missionFailedBaseDestroyed : eRadio.missionFailedProtect);
		}
		return result;
	}

	public string GetText()
	{
		return TaskTemplate.GetText(type, eType, GetCount());
	}

	public string GetReason()
	{
		return Trl.Get(eType == eqType.ourBase ? "tFailReason_BaseDestroyed" : "tFailReason_ProtectFailed");
	}
}
