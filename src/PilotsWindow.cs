using UnityEngine;

/// <summary>
/// The pilots' window of the base, the tutorial's train window: the player's pilots one at a time
/// with their face, name, state and four skills. It trains the pilot shown, seats the pilot in the
/// plane on the stand and recruits new pilots while the barracks have room. Silver pays for both:
/// a new pilot costs its RecruitPrice, a level of a skill what a new pilot of that skill costs,
/// 5% less for each level of the trainingCosts skill.
/// </summary>
public class PilotsWindow : MonoBehaviour
{
	public Renderer face;

	public TextMesh tmName;
	public TextMesh tmState;
	public TextMesh tmCount;
	public TextMesh tmSeat;

	/// <summary>
	/// One for each ePilotSkill; a training price sits on its train button.
	/// </summary>
	public TextMesh[] tmSkills;
	public TextMesh[] tmTrainPrices;
	public TextMesh[] tmRecruitPrices;

	/// <summary>
	/// The recruit buttons, shown while Tutorial.ShowPilots holds.
	/// </summary>
	public GameObject recruit;

	int index;

	public void OnEnable()
	{
		Print();
	}

	public void Print()
	{
		Pilot p = Player.GetPilot(index);
		face.material = p.GetMaterial();
		tmName.text = p.GetName();
		tmState.text = Trl.Get("tPilotState_" + (int)p.GetState());

		for (int i = 0; i < (int)ePilotSkill.num; i++)
		{
			tmSkills[i].text = Trl.Get("tPilotSkill_" + i) + ": " + p.GetSkill(i);
			int price = TrainPrice(i);
			tmTrainPrices[i].transform.parent.gameObject.SetActive(price > 0);
			tmTrainPrices[i].text = string.Empty + price;
			tmRecruitPrices[i].text = string.Empty + RecruitPrice(i);
		}

		tmCount.text = Trl.GetFormat("tPilotsInBarracks", Player.GetPilotsCount(), Room());

		// The seat offered is in the plane on the stand, for a pilot not wounded and not in it yet.
		PlayerPlane pp = PlayerPlanes.playerPlane;
		tmSeat.transform.parent.gameObject.SetActive(pp != null && !p.IsWounded() && !pp.HasPilot(index));
		if (pp != null)
			tmSeat.text = Trl.GetFormat("tPilotSeatIn", pp.GetName());

		recruit.SetActive(Tutorial.ShowPilots());
	}

	public void NextPilot()
	{
		index = (index + 1) % Player.GetPilotsCount();
		Print();
	}

	public void PrevPilot()
	{
		index = (index + Player.GetPilotsCount() - 1) % Player.GetPilotsCount();
		Print();
	}

	/// <summary>
	/// One level of the skill for the pilot shown; nothing at level 5, where AddSkill stops.
	/// </summary>
	public void Train(int skill)
	{
		Pilot p = Player.GetPilot(index);
		if (p.GetSkill(skill) > 4)
			return;

		int price = TrainPrice(skill);
		if (Player.GetSilver() < price)
		{
			Radio.MessageBase("NoSilver");
			MessageBox.Show(Trl.Get("t_NoSilver"));
			return;
		}

		Player.AddSilver(-price);
		p.AddSkill(skill);
		Radio.Message(eRadio.pilotTrained);
		Print();
		Player.Save();
	}

	/// <summary>
	/// A new pilot with the skill at level 1, shown next; refused when the barracks are full.
	/// </summary>
	public void Recruit(int skill)
	{
		if (Player.GetPilotsCount() >= Room())
		{
			MessageBox.Show(Trl.Get("t_NoRoomInBarracks"));
			return;
		}

		Pilot p = new Pilot();
		p.Init((ePilotSkill)skill);
		if (Player.GetSilver() < p.RecruitPrice())
		{
			Radio.MessageBase("NoSilver");
			MessageBox.Show(Trl.Get("t_NoSilver"));
			return;
		}

		Player.AddSilver(-p.RecruitPrice());
		index = Player.AddPilot(p);
		Radio.Message(eRadio.pilotRecruited);
		if (Tutorial.GetStep() == (int)eTutorial.recruitPilots)
			Tutorial.StepFinished();
		Print();
		Player.Save();
	}

	/// <summary>
	/// Seats the pilot shown in the first empty seat of the plane on the stand whose ePilotSkill the
	/// pilot has, leaving any seat held before.
	/// </summary>
	public void Seat()
	{
		Pilot p = Player.GetPilot(index);
		PlayerPlane pp = PlayerPlanes.playerPlane;
		ePilotSkill[] seats = pp.GetPilotTypes();
		for (int i = 0; i < seats.Length; i++)
		{
			if (pp.GetPilotAtIndex(i) < 0 && p.GetSkill((int)seats[i]) > 0)
			{
				p.RemoveFromPlane();
				pp.SetPilot(i, index);
				Radio.Message(eRadio.pilotAssignedToPlane);
				PlayerPlanes.PrintState();
				Print();
				Player.Save();
				return;
			}
		}
		MessageBox.Show(Trl.GetFormat("t_NoSeatForPilot", pp.GetName()));
	}

	/// <summary>
	/// Pilots the barracks hold, as the barracks' tag counts them.
	/// </summary>
	static int Room()
	{
		return Player.pilotsInBarrack * Player.structures[(int)eBuilding.barracks];
	}

	/// <summary>
	/// What a new pilot with the skill at level 1 costs.
	/// </summary>
	static int RecruitPrice(int skill)
	{
		Pilot p = new Pilot();
		p.skills = new int[(int)ePilotSkill.num];
		p.skills[skill] = 1;
		return p.RecruitPrice();
	}

	/// <summary>
	/// 0 at level 5; e.g. a fighter pilot's level costs 25, or 22 with trainingCosts at 2.
	/// </summary>
	public int TrainPrice(int skill)
	{
		if (Player.GetPilot(index).GetSkill(skill) > 4)
			return 0;
		return RecruitPrice(skill) * (100 - Player.skills[(int)eSkills.trainingCosts] * 5) / 100;
	}
}
