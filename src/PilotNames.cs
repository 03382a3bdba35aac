/*
 * Holds given-name and family-name lists per nation and builds a pilot's full name from a numeric
 * id. GetName picks the pair of lists for Player.GetNation(), then uses the id's thousands part as
 * the given-name index and its last three digits as the family-name index. Each index wraps by its
 * list's length, so any non-negative id maps to some name.
 */
using UnityEngine;

[System.Serializable]
public class PilotNames {
	public static string[] nameEN =
	{
		"John", "Warren", "Tom", "Olaf", "Adam", "Chuck",
		"Malcolm", 
		"Malone", "Manley", "Manny", "Manuel", 
		"Marcus", "Marlon", "Marlowe", "Marshal", 
		"Pace", "Patton", "Perce", "Perry", "Pete",  "Palmer", "Patrick", "Paul",
		"Barnaby", "Baxter", "Bert", "Brad", 
		"Bernard", "Buck", "Byron",
		"Wade", "Wilburn", "Wonston", "Wilbur", "Woody" 
	};

	public static string[] familyEN =
	{
		"Smith", "Abbe", "Afton", "Barnaby", "Barnell", "Brown", "Jones", "Williams", "Taylor", "Davies", "Wilson",
		"Evans", "Thomas", "Johnson", "Roberts", "Walker", "Wright", "Thompson", "Robinson"
	};	

	/// <summary>
	/// Some given names appear twice in this list, so they are picked more often.
	/// </summary>
	public static string[] nameGER = {
		"Ernst", "Friedrich", "Hans", "Heinrich", "Hermann", "Karl", "Otto", "Paul", "Walter","Wilhelm", 
		"Gerhard", "Günter", "Hans", "Heinz", "Helmut", "Herbert", "Karl", "Kurt", "Walter","Werner", 
		"Jörg", "Jürgen", "Klaus", "Uwe" };

	public static string[] familyGER =
	{
		"Kloss","Müller", "Schmidt", "Schneider", "Fischer", "Weber",
		"Alsdorf","Beck", "Beckert", "Beike",	"Behr",	"Dietze",	"Dimmig",
		"Eggeman",	"Eicke",	"Eisenberg",	"Franz",	"Fenrich",	"Floss",	"Franke",
		"Geist",	"Gerstman",	"Haisler",	"Hemker"
	};

		public static string[] nameUS =
		{
			"John", "Warren", "Tom", "Olaf", "Adam", "Chuck"
		};

		public static string[] familyUS =
		{
			"Smith", "Abbe", "Afton", "Barnaby", "Barnell", "Brown", "Barnhill"
		};

		public static string[] nameRUS =
		{
			"Alexander", "Anton", "Oleg", "Boris", "Adam", "Vasily", // А
			"Vlad", "Vladimir", "Vitaly", "Grigory", "Dmitry", "Yegor", // В, Г, Д, Е
			"Ivan", "Ilia", //и
			"Kiril", "Lev", //к
			"Mikhail", "Nikita", "Nikolay", //М, Н	 
			"Pavel", //П
			"Sergei", //С 
			"Timur","Yury" //T, Y
		};

		public static string[] familyRUS =
		{
			"Oniegin", "Sakashvili" , "Kuznetsov", "Popov","Vasiliev", "Petrov", "Sokolov", "Mikhailov", "Danilow", "Ivanov"
		};

		public static string[] nameJAP =
		{
			"Han", "Warren", "Tom", "Olaf", "Adam", "Chuck"
		};

		public static string[] familyJAP =
		{
			"Smith", "Abbe", "Afton", "Barnaby", "Barnell", "Brown", "Barnhill"
		};

	public static string GetName(int nameID) {
		string[] names_local = nameEN;
		// These defaults stay in force for any nation value that matches none of the cases below.
		string[] family_local = familyEN;

		switch(Player.GetNation()) {
		case Player.GERMANY:
			{
				names_local = nameGER;
				family_local = familyGER;
				break;
			}
		case Player.ENGLAND:
			{
				names_local = nameEN;
				family_local = familyEN;
				break;
			}
		case Player.RUSSIA:
			{
				names_local = nameRUS;
				family_local = familyRUS;
				break;
			}
		case Player.USA:
			{
				names_local = nameUS;
				family_local = familyUS;
				break;
			}
		case Player.JAPAN:
			{
				names_local = nameJAP;
				family_local = familyJAP;
				break;
			}
		}

		// Example with the English lists (35 given names, 19 family names): nameID 12005 gives
		// given index 12 % 35 = 12 and family index 5 % 19 = 5. A negative id yields a negative
		// remainder in C#, and the array access then throws; every list must be non-empty, or the
		// modulo divides by zero.
		return names_local[(nameID / 1000) % names_local.Length] + " " + family_local[(nameID % 1000) % family_local.Length];
	}
}
