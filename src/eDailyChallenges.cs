/// <summary>
/// The daily challenge types under the names Premium gives them; the same values as
/// eDailyChallenge.
/// </summary>
public static class eDailyChallenges {
	public const int win = (int)eDailyChallenge.finishMissions;
	public const int winAloneInDogfight = (int)eDailyChallenge.finishSoloMissions;
	public const int sinkShip = (int)eDailyChallenge.destroyEnemyShips;
	public const int destroyTriangles = (int)eDailyChallenge.destroyFighters;
	public const int destroyRhombuses = (int)eDailyChallenge.destroyBombers;
	public const int makeUpgrade = (int)eDailyChallenge.makeUpgrades;
	public const int learnSkill = (int)eDailyChallenge.learnSkills;
	public const int buildStructure = (int)eDailyChallenge.buildStructures;
}
