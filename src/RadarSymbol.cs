using UnityEngine;

/// <summary>
/// The radar mark that Radar.Add puts on a hull: its colour, its shape (a cell of the symbol strip
/// by eRadarType) and whether it marks an objective. A live enemy's mark competes for the arrow
/// that points to the nearest enemy.
/// </summary>
public class RadarSymbol : MonoBehaviour
{
	public bool isObjective;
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
		if (r != null) r.material.color = c;
	}

	public void SetType(eRadarType type)
	{
		if (r != null) r.material.mainTextureOffset = new Vector2(0.25f * (int)type, 0f);
	}

	public void SetObjective(bool b)
	{
		isObjective = b;
	}

	public void Update()
	{
		bool alive = hull != null && hull.IsAlive();
		if (r != null) r.enabled = alive;
		if (alive && hull.party == eParty.enemy) RadarArrows.AddNearest(this);
	}
}
