/*
 * Shows and sells levels of the skill chosen through SetSkill. Print refreshes the progress alpha,
 * name, description, price and token button; in a paid game a "_paid" description is used when its
 * translation exists. Click pays in reputation, LearnByToken in a learnSkill token. Both add a
 * level, refresh the window, regenerate mission rewards, notify Premium and save. Above level 4
 * both return early and the price becomes 0, which hides the price label and the token button.
 */
using UnityEngine;

public class SkillBuyWindow : MonoBehaviour
{
	public eSkills skill;

	public Renderer icon;
	public Renderer progress;
	
	public TextMesh tm;
	public TextMesh tmD;
	public TextMesh tmP;

	public GameObject tokenButton;

	public void OnEnable()
	{
		Print();
	}

	public void Print()
	{
		int sk = (int)skill;
				
		Color c = progress.material.GetColor("_Color");
		int skillsVal = Player.skills[(int)skill];
		c.a = skillsVal * 0.2f;
		progress.material.SetColor("_Color", c);

		tm.text = Trl.Get("tSkillB_" + sk);

		string d = "tSkillB_" + sk + "_D";

		if (Platform.paidGame && Trl.Has(d + "_paid"))
			d += "_paid";

		tmD.text = Trl.Get(d) + " ";
		tmD.gameObject.SendMessage("TextChanged");

		int price = Price();

		// The price label's parent is hidden when price is 0, which happens at max level.
		tmP.transform.parent.gameObject.SetActive(price > 0);

		tmP.text = string.Empty + price;
		
		if (Premium.HasToken(eToken.learnSkill) && price > 0)
			tokenButton.SetActive(true);
		else
			tokenButton.SetActive(false);
	}

	public void SetSkill(eSkills s, Material m)
	{
		skill = s;
		icon.material = m;
		gameObject.SetActive(true);
		Print();
	}

	public void Click()
	{
		if (Player.skills[(int)skill] > 4)
			return;
		
		int price = Price();
		
		// Without enough reputation the player gets a radio message and a box, and nothing is
		// spent.
		if (Player.GetExp() < price)
		{
			Radio.MessageBase("NotEnoughReputation");
			MessageBox.Show(Trl.Get("t_NotEnoughReputation"));
			return;
		}
		
		Player.AddExp(-price);
		Player.AddSkill(skill);		
		Print();

		MissionGenerator.ReGenerateReward();
		MissionGenerator.PrintS();
		Premium.LearnSkill();

		Player.Save();
	}

	public void LearnByToken()
	{
		if (Player.skills[(int)skill] > 4)
			return;
				
		Premium.RemoveToken(eToken.learnSkill);
		Player.AddSkill(skill);
		Print();

		MissionGenerator.ReGenerateReward();
		MissionGenerator.PrintS();
		Premium.LearnSkill();

		Player.Save();
	}

	public int Price()
	{
		if (Player.skills[(int)skill] > 4)
			return 0;

		float m = 1;

		if (Premium.HasBooster((int)eBooster.coach))
			m = 0.5f;

		// Level 2 costs 10 + 20 = 30, or 10 + 10 = 20 with the coach booster; level 0 costs 10
		// either way.
		return (int)(10f + Player.skills[(int)skill] * 10 * m);
	}
}
