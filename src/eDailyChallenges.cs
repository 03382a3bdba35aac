/// <summary>
/// The daily challenge types under the names Premium gives them; the same values as
/// eDailyChallenge.
/// </summary>
public enum eDailyChallenges : int
{
    win = 1,
    winAloneInDogfight = 2,
    sinkShip = 3,
    destroyTriangles = 4,
    destroyRhombuses = 5,
    makeUpgrade = 6,
    learnSkill = 7,
    buildStructure = 8
}
