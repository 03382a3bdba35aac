/*
 * Shows one skill as a button; a click passes the skill and its icon material to the shared buy
 * window, which is hidden whenever the button is enabled.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour
{
	public eSkills skill;
	public TextMesh tm;

	public SkillBuyWindow skillBuyWindow;

	public Renderer icon;

	public void OnEnable()
	{
		Print();
		skillBuyWindow.gameObject.SetActive(false);
	}

	public void Print()
	{
		int sk = (int)skill;
		
		Renderer r = GetComponent<Renderer>();
		Color c = r.material.GetColor("_Color");
		int skillsVal = Player.skills[(int)skill];
		// Alpha is level times 0.2, so level 5 is fully opaque and level 0 invisible.
		c.a = skillsVal * 0.2f;
		r.material.SetColor("_Color", c);
		
		tm.text = Trl.Get("tSkillB_" + sk);
		tm.gameObject.SendMessage("TextChanged");
	}

	public void Click()
	{
		skillBuyWindow.SetSkill(skill, icon.material);
	}
}
