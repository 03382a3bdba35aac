// The intro: for a new player the nation's intro text and radio call, then the first mission, which
// the start button takes off into; the nation's name and the theatre's objects stay only for the
// player's nation. Any other player goes on to the base. And the loader between a mission and the
// base (BaseLoader): a new player back to the nation choice, any other to the base, after an ad.
using UnityEngine;

public static partial class SceneTable
{
    static void Intro()
    {
        MissionGenerator generator = Generator(null);
        GameObject go = generator.gameObject;
        BaseLoaderFromMenu loader = Add<BaseLoaderFromMenu>(go);
        loader.tm = new[] { Text("IntroText", go) };
        loader.startButton = Button("StartMission", go, go, "StartNow", "tPlay");

        for (int n = 0; n < (int)eNation.num; n++)
            Add<DeleteIfNotNation>(Label("IntroNation" + ((eNation)n).ToString().ToUpper(), null, "tNationName_" + n).gameObject).nation = (eNation)n;
        Add<DeleteIfNotNations>(Obj("PacificTheatre")).nations = new[] { eNation.us, eNation.jap };
        Add<DeleteIfNotNations>(Obj("EuropeTheatre")).nations = new[] { eNation.en, eNation.rus, eNation.ger };
    }

    static void BaseLoaderScene()
    {
        Add<BaseLoader>(Obj("BaseLoader"));
    }
}
