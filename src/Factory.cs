using UnityEngine;

/// <summary>
/// Marks a hull as a target of the mission's factory, airfield or AA task (the town's buildings,
/// the base's vehicles); Task counts the live ones.
/// </summary>
public class Factory : MonoBehaviour
{
}
