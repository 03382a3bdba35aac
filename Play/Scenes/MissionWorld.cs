// The mission's tutorial, radio, music and weather: the tutorial with its hint text (Message), the
// battle music, the weather with its sun and ambient light, the sky that follows the camera (the sun's
// flare, the cirrus and the distant clouds), the close clouds, the lens flare before the camera, and
// the graphic quality that switches the clouds off in low resolution. The radio makes itself on its
// first message (_PARAMETERS/RadioMission).
using UnityEngine;

public static partial class SceneTable
{
    static partial void MissionWorld(GameObject root, Mission mission)
    {
        Add<Tutorial>(Obj("Tutorial", root));
        Message message = Add<Message>(Obj("Message", mission.goalText.transform.parent.gameObject));
        message.text = Text("MessageText", message.gameObject);
        message.bkg = Obj("MessageBackground", message.gameObject);
        Add<MUI_setup_TextArea>(message.bkg);
        Music(Obj("Music"), eMusic.battle);
        Add<GraphicQuality>(root);

        Weather weather = Add<Weather>(Obj("Weather", root));
        weather.colorLight = new Color(1f, 0.95f, 0.85f);
        weather.colorAmbient = new Color(0.45f, 0.5f, 0.6f);
        weather.colorSky = weather.colorSkySun = new Color(0.45f, 0.65f, 0.9f);
        weather.colorHorizon = new Color(0.75f, 0.82f, 0.9f);
        weather.colorHorizonSun = new Color(0.95f, 0.9f, 0.8f);
        weather.colorWater = new Color(0.15f, 0.3f, 0.4f);
        weather.fogStart = 1000;
        weather.fogEnd = 6000;
        weather.closeCloudsNum = 20;
        weather.sunLight = Obj("Sun", weather.gameObject);
        weather.sunLight.transform.localEulerAngles = new Vector3(50, 120, 0);
        Add<Light>(weather.sunLight);
        Add<SetAmbientLight>(weather.gameObject).color = weather.colorAmbient;

        GameObject sky = Obj("Sky", root);
        Add<MoveSky>(sky);
        Add<SunFlare>(Obj("SunFlare", sky));
        Add<Cirrus>(Obj("Cirrus", sky));
        Add<DistantClouds>(Obj("DistantClouds", sky)).prefab = Resources.Load<GameObject>("SKY/DistantCloud");
        GameObject clouds = Obj("Clouds", root);
        Add<CloudSystem>(clouds);
        Add<MeshFilter>(clouds);
        Add<CloudArea>(clouds);
        GameObject flare = Obj("LensFlare", root.GetComponentInChildren<PlaneCamera>().gameObject);
        Add<MeshFilter>(flare);
        Add<LensFlare2>(flare);
    }

    /// The music of a scene: its type, and the songs by MusicManager2's order (the menu's, the base's,
    /// then the battle's), the same in every scene, since the first one keeps playing through them.
    static void Music(GameObject go, eMusic type)
    {
        Add<AudioSource>(go);
        MusicManager2 music = Add<MusicManager2>(go);
        music.type = type;
        music.songs = System.Array.ConvertAll(new[] { "Menu", "Base", "Battle", "Battle2" }, n => Resources.Load<AudioClip>("MUSIC/" + n));
    }
}
