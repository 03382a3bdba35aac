using UnityEngine;

/// <summary>
/// The radar mark that Radar.Add puts on a hull: its colour and its shape (a cell of the symbol
/// strip by eRadarType). A live enemy's mark competes for the arrow that points to the nearest
/// enemy.
/// </summary>
public class RadarSymbol : MonoBehaviour
{
	private Hull hull;
	private Renderer r;

	public void Awake()
	{
		r = GetComponent<Renderer>();
	}

	public void Start()
	{
		hull = Hull.Get(transform.parent);
	}

	public void SetColor(Color c)
	{
		r.material.color = c;
	}

	public void SetType(eRadarType type)
	{
		r.material.mainTextureOffset = new Vector2(0.25f * (int)type, 0f);
	}

	// Radar.Add sends it; an objective's mark differs only by the colour it is sent.
	public void SetObjective(bool b)
	{
	}

	public void Update()
	{
		bool alive = hull != null && hull.IsAlive();
		r.enabled = alive;
		if (alive && hull.party == eParty.enemy) RadarArrows.AddNearest(this);
	}
}
