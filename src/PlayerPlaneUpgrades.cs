/*
 * Declares the integer-backed enums the game shares: aircraft AI roles, weapons, effects, radio
 * messages, tutorial steps, currencies, tokens, upgrades and object types. Several end with a num
 * member equal to one more than their highest named value. Some spread their values into numeric
 * ranges opened by underscore-named marker members, so members of one kind sit together and leave
 * gaps between groups. Other code casts members to int, as UpgradeBuyWindow does with eUpgrade
 * when it reads, prices and raises a plane's upgrade level.
 */
using UnityEngine;




/// <summary>
/// No explicit values, so members number 0, 1, 2 in declaration order; reordering them changes
/// every stored or compared int.
/// </summary>
public enum ServerWWWErrorCode : int{ CloudSaveNotInitialized, CloudSaveNotLoggedIn, ErrorConnectingServer }



/// <summary>
/// Unknown is 0, the value of an unassigned field, and OK is 1.
/// </summary>
public enum WWWReplyResult : int{

    Unknown, OK,

}



public enum eAI : int
{
    none = 0,
    fighter = 1,
    bomber = 2,
    diveBomber = 3,
    torpedoBomber = 4,
    rocketBomber = 5
}




/// <summary>
/// num (13) is one past AA (12); none at 0 means a zero-initialized value reads as no achievement
/// type.
/// </summary>
public enum eAchievementType : int
{
    none = 0,
    destroyPlanes = 1,
    destroyFighters = 2,
    destroyBombers = 3,
    destroyVechicles = 4,
    destroyShips = 5,
    destroyStructures = 6,
    finishMissions = 7,
    finishSoloMissions = 8,
    skills = 9,
    planes = 10,
    baloons = 11,
    AA = 12,
    num = 13
}



/// <summary>
/// UpgradeBuyWindow passes the literal 2 to Premium.HasBooster, which is mechanic's value here, so
/// renumbering this enum would silently change which booster discounts upgrades.
/// </summary>
public enum eBooster : int
{
    none = 0,
    merchant = 1,
    mechanic = 2,
    surgeon = 3,
    coach = 4,
    builder = 5,
    officer = 6,
    econom = 7,
    num = 8
}



public enum eBridgeType : int
{
    steelRoad = 0,
    steelTrain = 1,
    num = 2
}



public enum eBuilding : int
{
    hangar = 0,
    workshop = 1,
    barracks = 2,
    fuelTank = 3,
    baloon = 4,
    aa = 5,
    num = 6
}



public enum eCash : int
{
    gold = 0,
    silver = 1,
    fuel = 2,
    exp = 3,
    num = 4
}



/// <summary>
/// Has no num member; values run without gaps from 0 to 13.
/// </summary>
public enum eColorSetup : int
{
    colorA1 = 0,
    colorA2 = 1,
    colorA3_unused = 2,
    colorB1 = 3,
    colorB2 = 4,
    colorsB3 = 5,
    shapeA = 6,
    shapeB = 7,
    decal1 = 8,
    decal2_tail = 9,
    decal3_hull = 10,
    decal4_front = 11,
    decal5_left = 12,
    decal6_right = 13
}



public enum eCondition : int
{
    england = 0,
    europe = 1,
    tropical = 2,
    winter = 3,
    desert = 4,
    num = 5
}



public enum eCrosshairType : int
{
    forward = 0,
    bomb = 1,
    dive = 2,
    back = 3
}



public enum eDailyChallenge : int
{
    none = 0,
    finishMissions = 1,
    finishSoloMissions = 2,
    destroyEnemyShips = 3,
    destroyFighters = 4,
    destroyBombers = 5,
    makeUpgrades = 6,
    learnSkills = 7,
    buildStructures = 8,
    num = 9
}



/// <summary>
/// Values are grouped by tens, with explosions below 13, smoke in the 20s, building explosions in
/// the 30s and water explosions in the 40s. num (43) is one past the highest value, so an array
/// sized by num and indexed by value has empty slots in the gaps.
/// </summary>
public enum eFX : int
{
    none = 0,
    planeExplosion = 1,
    planeGroundExplosion = 2,
    bulletExplosion = 3,
    flakExplosion = 4,
    rocketExpl = 5,
    bomberExplosion = 6,
    gunGroundExplosion7 = 7,
    bulletExplosion_double = 8,
    rocketGroundExplosion = 9,
    fireTruckExplosion = 10,
    vechicleExplosion = 11,
    AAExplosion = 12,
    smoke_White = 20,
    smoke_Black = 21,
    smoke_BlackFire = 22,
    smoke_BlackFireBomber1 = 23,
    smoke_BlackFireBomber2 = 24,
    buildingExplosionSmall = 30,
    buildingExplosionMed = 31,
    buildingExplosionBig = 32,
    waterSmallExplosion = 40,
    waterBigExplosion = 41,
    waterSmallExplosion_double = 42,
    num = 43
}



public enum eFormation : int
{
    lineRight = 0,
    lineFollow = 1,
    v = 2,
    square = 3
}



public enum eHull : int
{
    vehicle = 0,
    plane = 1,
    ship = 2,
    baloon = 3,
    bridge = 4,
    building = 5
}



/// <summary>
/// Values run without gaps from 0 to 25, so num (26) is also the member count.
/// </summary>
public enum eMissile : int
{
    gun_double_wide = 0,
    gun_single = 1,
    bombMed = 2,
    rocket = 3,
    torpedo = 4,
    gun_double_close = 5,
    tank = 6,
    cannon20mm_double_close = 7,
    cannon20mm_quadruple = 8,
    cannon20mm_double = 9,
    gun_double_med = 10,
    gun_quadruple = 11,
    bombSmall = 12,
    invisibleBomb = 13,
    bombBig = 14,
    bombHuge = 15,
    cannon37mm_double = 16,
    cannon20mm_single = 17,
    gun_6_boufighter = 18,
    gun_double_wide2 = 19,
    gun_4_close = 20,
    gun_4_2x2 = 21,
    cannon30mm_quadruple_close = 22,
    cannon20mm_quadruple_close = 23,
    cannon20mm_quadruple_close2 = 24,
    cannon20mm_triple_close = 25,
    num = 26
}



public enum eMusic : int
{
    menu = 0,
    inbase = 1,
    battle = 2
}



public enum eNation : int
{
    us = 0,
    en = 1,
    rus = 2,
    ger = 3,
    jap = 4,
    num = 5
}



public enum eObjective : int
{
    none = 0,
    protect = 1,
    escort = 2
}



public enum ePaintType : int
{
    colorP1 = 0,
    colorP2 = 1
}



/// <summary>
/// all equals 3, numerically the same as friend | enemy, although the enum is not marked [Flags].
/// </summary>
public enum eParty : int
{
    none = 0,
    friend = 1,
    enemy = 2,
    all = 3
}



public enum ePilotSkill : int
{
    fighterPilot = 0,
    bomberPilot = 1,
    gunner = 2,
    bombardier = 3,
    num = 4
}



public enum ePilotState : int
{
    ready = 0,
    inPlane = 1,
    wounded = 2,
    num = 3
}



public enum ePlaneState : int
{
    stayInBase = 0,
    fly = 1,
    damaged = 2
}


public enum eRVstate : int
{
    stop = 0,
    moveForward = 1,
    moveBack = 2
}



public enum eRadarType : int
{
    none = 0,
    triangle = 1,
    diamond = 2,
    round = 3,
    II = 4
}



/// <summary>
/// Values are spaced into ranges whose starts are marked by underscore names (1, 100, 200, 300,
/// 700, 800, 900). Values inside a range are not all contiguous, for example 205 jumps to 230, and
/// num (909) is one past constructionCompleted.
/// </summary>
public enum eRadio : int
{
    none = 0,
    ____PLANE_COMMANDS____ = 1,
    startBombingRun = 2,
    bombsAway = 3,
    bomberMoveAway = 4,
    autoFlyingHome = 5,
    flyingHome = 6,
    enemyPlaneAcquired = 7,
    targetAcquired = 8,
    flyingReload = 9,

    /// <summary>
    /// These four values (89 to 92) sit below the 100 marker, so numerically they fall in the
    /// plane-command range.
    /// </summary>
    missionFailedDestroyed = 89,
    readyForOrders = 90,
    letsDoIt = 91,
    roger = 92,

    ____ENEMY_APPROACHING_____ = 100,
    enemyFightersApproaching = 101,
    enemyBombersApproaching = 102,

    ____DESTRUCTION_____ = 200,
    bridgeDestroyed = 201,
    buildingDestroyed = 202,
    fuelTankDestroyed = 203,
    storageBuildingDestroyed = 204,
    HQDestroyed = 205,
    hangarDestroyed = 230,
    towerDestroyed = 231,
    mineShaftDestroyed = 232,
    tentDestroyed = 233,
    targetDestroyed = 234,
    bunkerDestroyed = 235,

    ____VECHICLES_____ = 300,
    wagonDestroyed = 301,
    locomotiveDestroyed = 302,
    cisternDestroyed = 303,
    truckDestroyed = 304,
    escortDestroyed = 305,
    tankDestroyed = 306,
    flakDestroyed = 307,

    /// <summary>
    /// The plane, balloon, ship and convoy destruction values (350 to 377) also lie numerically
    /// inside the range opened at 300.
    /// </summary>
    fighterDestroyed = 350,
    bomberDestroyed = 351,
    baloonDestroyed = 352,

    boatDestroyed = 370,
    cutterDestroyed = 371,
    destroyerDestroyed = 372,
    cruiserDestroyed = 373,
    carrierDestroyed = 374,
    shipDestroyed = 375,
    planeDestroyed = 376,

    tanksConvoyDestroyed = 377,

    ____MISSIN_START_____ = 700,
    orders_intro = 701,
    orders_intro_solo = 702,
    orders_outro = 703,
    pilotCopy = 704,
    pilotCopySolo = 705,

    ____OBJECTIVES_____ = 800,
    objectiveFulfilled = 801,
    missionCompleteProtect = 830,
    missionCompleteAttack = 831,
    missionFailedProtect = 832,
    missionFailedBaseDestroyed = 833,
    friendlyPlaneAttacked = 850,
    playerAttacked = 851,
    protectTargetAttacked = 852,
    protectTargetNearFail = 853,
    torpedoDropped = 854,
    bombDropped = 855,
    rocketDropped = 856,

    _____BASE_______ = 900,
    planePurchased = 901,
    planeRepaired = 902,
    planeUpgraded = 903,
    bombsLoaded = 904,
    pilotRecruited = 905,
    pilotAssignedToPlane = 906,
    pilotTrained = 907,
    constructionCompleted = 908,
    num = 909
}



public enum eRewardType : int
{
    selectDefault = 0,
    randomBooster = 1,
    randomToken = 2,
    randomGold = 3
}



public enum eShowAdsMode : int
{
    dontShowOldVersion,
    show,
    notShow
}




/// <summary>
/// Values run without gaps from 0 to 10, with num 11.
/// </summary>
public enum eSkills : int
{
    baseCosts = 0,
    repairCosts = 1,
    raiseStructureCosts = 2,
    trainingCosts = 3,
    missionGold = 4,
    missionSilver = 5,
    missionExp = 6,
    missionFuel = 7,
    silverPrice = 8,
    fuelPrice = 9,
    goldPrice = 10,
    num = 11
}



public enum eSoundFX : int
{
    none = 0,
    airplane_explosion = 1,
    airplane_explosion_ground = 2,
    gun_hit = 3,
    bomb_spawn = 4,
    rocket_launch = 5,
    cannon20mm = 6,
    waterBigExplosion = 7,
    waterSmallExplosion = 8
}



public enum eSpawnArea : int
{
    ground = 0,
    road = 1,
    water = 2,
    waterEnemy = 3,
    num = 4
}



public enum eTask : int
{
    ignoreEnemy = 0,
    destroyEnemy = 1,
    protectFriend = 2,
    ignoreFriend = 3
}



public enum eTaskResult : int
{
    none = 0,
    completed = 1,
    failed = 2
}



public enum eTerrainH : int
{
    lakes = 0,
    plain = 1,
    plainLake1 = 2,
    plainLake2 = 3,
    hills = 4,
    hillsLake1 = 5,
    hillsLake2 = 6,
    hillsLakes = 7,
    mountains = 8,
    mountainsLake1 = 9,
    mountainsLake2 = 10,
    num = 11
}



public enum eTerrainType : int
{
    land = 0,
    river = 1,
    delta = 2,
    seashore = 3,
    strait = 4,
    island = 5,
    islands = 6,
    sea = 7,
    canal = 8,
    num = 9
}



/// <summary>
/// Single-use tokens take 1 to 5. The markers at 20 and 40 open ranges for upgrade and learnSkill
/// (21, 22) and for mission tokens (41 to 46). UpgradeBuyWindow checks for and spends upgrade.
/// </summary>
public enum eToken : int
{
    none = 0,
    healAll = 1,
    fixAll = 2,
    doubleSilver = 3,
    doubleFuel = 4,
    doubleGold = 5,
    _currencyTokens = 20,
    upgrade = 21,
    learnSkill = 22,
    _missionTokens = 40,
    callBombers = 41,
    callFighters = 42,
    usePlane1 = 43,
    usePlane2 = 44,
    usePlane3 = 45,
    usePlane4 = 46,
    num = 47
}



/// <summary>
/// Steps are numbered in blocks of roughly ten per lesson, with gaps, so step order follows the
/// numbers rather than the declaration order.
/// </summary>
public enum eTutorial : int
{
    activateSteering = 0,
    turnThePlane = 1,
    approachEnemyFighters = 2,
    lockFighter = 3,
    shootFighter = 4,
    lockSecondFighter = 5,
    shootSecondFighter = 6,
    destroyAllFighters = 7,
    firstBase = 10,
    closeMsgBoxBA = 11,
    closeMsgBoxBB = 12,
    startMission2 = 13,
    activateSteering2 = 19,
    approachBombTarget = 20,
    switchToBombs = 21,
    dropBomb = 22,
    bombingDone = 23,
    secondBase = 30,
    openHangar = 31,
    closeText = 32,
    setupPlane = 33,
    startMission3 = 34,
    activateSteering3 = 39,
    switchToOtherPlane = 40,
    _unused_switchBackToFirstPlane = 41,
    ordersInfo = 42,
    destroyTargets = 43,
    thirdBase = 50,
    manageResources = 51,
    raiseStructures = 52,
    learnSkills = 53,
    trainPilots = 54,
    /// <summary>
    /// UpgradeBuyWindow.Click compares the current tutorial step with this value (55) to cover a
    /// silver shortfall.
    /// </summary>
    upgradePlanes = 55,
    buyPlanes = 56,
    recruitPilots = 57,
    lastBase = 58,
    tmpResourcesStep = 59,
    tmpRaiseStructures = 60,
    startMission4 = 62,
    startMission5 = 63,
    learnSkillsDone = 64,
    trainPilotsDone = 65,
    upgradePlanesDone = 66,
    /// <summary>
    /// Shares the value 60 with tmpRaiseStructures, so a step value of 60 matches both names in any
    /// comparison.
    /// </summary>
    endTutorialMission = 60,
    endTutorialBase = 100,
    num = 101
}



/// <summary>
/// UpgradeBuyWindow passes these values (0 to 5) as ints to the player plane's CanUpgrade,
/// GetUpgrade and AddUpgrade; num is 6.
/// </summary>
public enum eUpgrade : int
{
    enginePower = 0,
    engineCooling = 1,
    handling = 2,
    armor = 3,
    cannonAmmp20mm = 4,
    cannonCooling = 5,
    num = 6
}



/// <summary>
/// Clear and cloudy variants alternate, so even values are clear and odd values are cloudy.
/// </summary>
public enum eWeather : int
{
    morning = 0,
    morningCloudy = 1,
    noon = 2,
    noonCloudy = 3,
    sunSet = 4,
    sunSetCloudy = 5,
    num = 6
}



/// <summary>
/// Groups object types into ranges opened by markers at 0, 20, 30, 50, 70 and 100. Gaps are left
/// even inside a range, since fighter is 1 and hBomber is 4. num (111) is one past ourBase.
/// </summary>
public enum eqType : int
{
    _____PLANES__ = 0,
    fighter = 1,
    hBomber = 4,
    tBomber = 5,
    fighter_Grounded = 8,
    bomber_Grounded = 9,
    _____BALOONS__ = 20,
    baloon = 21,
    _____VEHICLES__ = 30,
    tank = 31,
    static_aa = 32,
    vehicle_aa = 33,
    truck = 34,
    convoyAmmo = 35,
    convoyFuel = 36,
    convoyTanks = 37,
    spotlight_AA = 38,
    _____TRAINS__ = 50,
    train = 51,
    trainFuel = 52,
    trainAmmo = 53,
    trainTanks = 54,
    _____SHIPS__ = 70,
    boat = 71,
    cutter = 72,
    destroyer = 73,
    cruiser = 74,
    carrier = 75,
    ship = 76,
    _____STRUCTURES__ = 100,
    bridge = 101,
    refinery = 102,
    storage = 103,
    fuelTank = 104,
    factory = 105,
    airfield = 106,
    townAA = 107,
    headquaters = 108,
    coalMine = 109,
    ourBase = 110,
    num = 111
}
