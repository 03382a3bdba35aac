using UnityEngine;

/// <summary>
/// One nation's map: its own country, the countries it defends and the ones it attacks.
/// </summary>
public class NationCampaign : MonoBehaviour
{
	public Country ourCountry;
	public Country[] protectCountries;
	public Country[] attackCountries;

	public Country GetOurCountry() { return ourCountry; }
	public Country[] GetProtectCountries() { return protectCountries; }
	public Country[] GetAttackCountries() { return attackCountries; }
	public Country GetProtectCountry() { return protectCountries[Random.Range(0, protectCountries.Length)]; }
	public Country GetAttackCountry() { return attackCountries[Random.Range(0, attackCountries.Length)]; }

	/// <summary>
	/// Looks through our, defended and attacked countries; null when none has the id.
	/// </summary>
	public Country GetCountryByID(int id)
	{
		if (ourCountry != null && ourCountry.countryID == id) return ourCountry;
		foreach (Country c in protectCountries) if (c != null && c.countryID == id) return c;
		foreach (Country c in attackCountries) if (c != null && c.countryID == id) return c;
		return null;
	}
}
