/*
 * Queues radio voice lines and plays them one at a time through a single AudioSource. Each Message
 * helper sets the shared dir folder prefix and passes a clip name to PlayFile, which can throttle
 * by type and adds the path to the RadioList queue. Update starts a LoadNewClip coroutine when
 * nothing is playing or loading. That coroutine counts the clip's numbered versions, picks one at
 * random, and loads it from the GetRadioDir voice folder or from EN. It then fills the subtitle
 * lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Radio : MonoBehaviour {
	public static string defaultVO = "EN";

	public static Dictionary<eNation, string> localizedVO = new Dictionary<eNation, string>() 
	{
		{ eNation.us, "EN" },
		{ eNation.en, "EN" },
		{ eNation.rus, "RU" },
		{ eNation.ger, "DE" },
		{ eNation.num, "UK" },
	};

	public TextMesh[] subtitles;

	/// <summary>
	/// Minimum seconds between plays for each throttle type; types without an entry use the none
	/// value, 3 s.
	/// </summary>
	static Dictionary<eRadio, float> playDelays = new Dictionary<eRadio, float>() {
		{ eRadio.none, 3.0f }
	};

	public static AudioSource audios;
	public static Radio instance;

    public static RadioList radioList;
	/// <summary>
	/// Each Message helper sets this just before PlayFile joins it to the name, so it must be set
	/// right before the call.
	/// </summary>
	static public string dir = string.Empty;
	static Dictionary<eRadio, float> lastPlayTimes = new Dictionary<eRadio, float>();

    bool showSubtitles = true;

	/// <summary>
	/// A newer radio destroys the older one's object, and StopNow then empties the shared queue.
	/// </summary>
	public void Awake()
	{
		if (instance != null)
			Destroy (instance.gameObject);
		instance = this;
		audios = GetComponent<AudioSource> ();
		gameObject.name = "____RADIO____";
		StopNow ();
	}

	public static void Stop()
	{
		if (instance != null)
			instance.StopNow ();
	}

    public static string GetRadioDir()
    {
		//voice override
        if (MUI_data.Get(eCheck.voiceDE))
        {
            // With the voice override checked, the player's nation picks the folder by matching
            // its number to the dictionary key.
            foreach (var lcCode in localizedVO)
                if ((int)lcCode.Key == Player.GetNation())
                    return lcCode.Value;
        }

		string lc = Trl.GetCurrentLanguageCode();
        // The UI language's voice folder, where some nation maps to it; otherwise it falls back to EN.
        foreach(var lcCode in localizedVO)
			if (string.Equals(lcCode.Value, lc, System.StringComparison.OrdinalIgnoreCase))
                return lcCode.Value;

        return defaultVO;
    }

	public static void Message( eRadio t )
	{
		dir = "Misc/";
		PlayFile(string.Empty+t, t);
	}

	/// <summary>
	/// Queues only when nothing is waiting.
	/// </summary>
	public static void MessageIfFree( eRadio t )
	{
		if (radioList==null || radioList.Empty())
			Message (t);
	}

    public static void MessageO(eRadio t)
    {
        dir = "OrdersIntro/";
        PlayFile(string.Empty + t);
    }
	public static void MessageD( eRadio t )
	{
        dir = "Destroyed/";
        // All destroyed messages share the targetDestroyed throttle, so only one plays per 3 s.
        PlayFile(string.Empty + t, eRadio.targetDestroyed);
	}
    public static void MessageT(string t)
    {
        dir = "Tutorial/";
        PlayFile(t);
    }
    public static void MessageB(string t)
    {
        dir = "Briefing/";
        PlayFile(t);
    }
    public static void MessageI(string t)
    {
        dir = "Intro/";
        PlayFile(t);
    }
    public static void MessageBase(string t)
    {
        dir = "Base/";
        PlayFile(t);
    }

    public static void PlayFile(string t)
   	{
		PlayFile(t, eRadio.none);
	}

   	/// <summary>
   	/// Only throttled types are checked. With a 3 s delay, a play at Time.time 10 blocks calls
   	/// until 13, and a blocked call does not move the stamp. The first call for a type just records
   	/// the time.
   	/// </summary>
   	public static void PlayFile(string t, eRadio delayType)
   	{
        if (instance == null)
		{
			Init();
		}

		if (delayType != eRadio.none)
		{
			float delay;
			if (playDelays.ContainsKey(delayType))
				delay = playDelays[delayType];
			else
				delay = playDelays[eRadio.none];

			if (lastPlayTimes.ContainsKey(delayType))
			{
				if(Time.time < lastPlayTimes[delayType] + delay)
				return;
				lastPlayTimes[delayType] = Time.time;
			}
			else
			{
				lastPlayTimes.Add(delayType, Time.time);
			}
		}

        if (radioList == null)
            radioList = new RadioList();
		radioList.AddDifferent(string.Empty + dir + t);
    }

	/// <summary>
	/// Called when no instance exists; the prefab loaded from Resources depends on whether a
	/// mission is on.
	/// </summary>
	public static void Init()
    {
		if (Mission.on)
			Instantiate(Resources.Load("_PARAMETERS/RadioMission"));
		else
			Instantiate(Resources.Load("_PARAMETERS/RadioBase"));
	}

	public static void ResetDelay(eRadio t)
	{
		if (lastPlayTimes.ContainsKey(t))
			lastPlayTimes.Remove(t);
	}

    void StopNow()
    {
        if (audios.isPlaying)
		{
			audios.Stop();
		}
		if (radioList != null)
			radioList.Clear();
	}

    /// <summary>
    /// Subtitles clear once audio stops. loadingClip keeps a second coroutine from starting while
    /// one is still loading.
    /// </summary>
    public void Update()
    {
        if (audios.isPlaying)
			return;

        if (subtitles != null && subtitles.Length > 0)
		{
			subtitles[0].text = string.Empty;
			subtitles[1].text = string.Empty;
		}

		if (radioList == null)
			return;

        if (audios != null)
            if (audios.isPlaying || radioList.Empty())
                return;

		if (loadingClip)
			return;

		StartCoroutine(LoadNewClip(radioList.Get()));
    }

	protected bool loadingClip = false;
	static Hashtable data;

    /// <summary>
    /// Pads the version to two digits, so 3 becomes 03 and 12 stays 12. A clip missing from the
    /// chosen voice folder is retried from EN.
    /// </summary>
    IEnumerator LoadNewClip(string r)
    {
		loadingClip = true;
		yield return CalculateMaxVersion(r);

        int v = GetRandomVersion(r);

        string tv;
        if (v < 10)
		{
			tv = "0" + v;
		}
		else
		{
			tv = string.Empty + v;
		}

        string path = "RADIO/" + GetRadioDir() + "/" + r + "_" + tv;

		audios.clip = null;
		ResourceRequest cr = Resources.LoadAsync<AudioClip>(path);
        yield return cr;
        audios.clip = cr.asset as AudioClip;

        if (audios.clip == null)
        {
			path = "RADIO/EN/" + r + "_" + tv;

            cr = Resources.LoadAsync<AudioClip>(path);
            yield return cr;
            audios.clip = cr.asset as AudioClip;
        }

		audios.volume = MUI_data.GetFloat (eSlider.radioVolume);

        if (audios.clip != null)
		{
			audios.Play();
		}
		else
		{
			if (Player.IsInBase())
				Debug.Log("ClipNotFound  " + path);
			else
            	Debug.LogError("ClipNotFound  " + path);
		}


        if (showSubtitles)
        {

            //When subtitles are enabled or no sound clip found
            if (MUI_data.Get(eCheck.subtitles) || audios.clip == null)
            {

                if (subtitles != null && subtitles.Length > 1)
                {


                    // The subtitle key is "t_" plus the last path segment, so "Intro/IntroEN" with
                    // version 01 gives t_IntroEN_01. A clip under Destroyed clears both lines and
                    // sets showSubtitles to false for this instance.
                    string[] previows = (r + "_" + tv).Split(new string[] { "/" }, System.StringSplitOptions.None);

                    if (previows[0] == "Destroyed")
                    {

                        showSubtitles = false;
                        subtitles[0].text = string.Empty;
                        subtitles[1].text = string.Empty;
                    }
                    else
                    {

                        string tm = "t_" + previows[previows.Length - 1];

                        if (Trl.Has(tm))
                        {
                            subtitles[0].text = Trl.Get(tm);
                            subtitles[0].gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            subtitles[0].text = string.Empty;
                        }
                        subtitles[1].text = subtitles[0].text;
                    }
                }
            }
        }

		loadingClip = false;
    }

	/// <summary>
	/// With 0 versions stored, Random.Range(1, 1) returns 1.
	/// </summary>
	int GetRandomVersion(string r)
	{
		return Random.Range(1, GetMaxVersion(r) + 1);
	}

	/// <summary>
	/// Loads _01, _02 and so on until one is missing. Count then sits two past the last version
	/// found, so subtracting 2 gives the number found; for example, 01 and 02 present gives 2. If
	/// none exist in the voice folder, EN is counted the same way. The result is cached by clip
	/// name only.
	/// </summary>
	IEnumerator CalculateMaxVersion(string r)
	{
		if (data == null)
			data = new Hashtable();

		if (data.ContainsKey(r))
			yield break;

		int count = 1; 
		ResourceRequest scr = Resources.LoadAsync("RADIO/" + GetRadioDir() + "/" + r + "_" + (count>9?string.Empty+count:"0"+count) );
		count++;
		yield return scr;

		while (scr != null && scr.asset != null)
		{
			scr = Resources.LoadAsync("RADIO/" + GetRadioDir() + "/" + r + "_" + (count>9?string.Empty+count:"0"+count) );
			count++;
			yield return scr;
		}
		count -= 2;

		if (count < 1)
		{
			count = 1;
			scr = Resources.LoadAsync("RADIO/EN/" + r + "_" + (count>9?string.Empty+count:"0"+count) );
			count++;
			yield return scr;

			while (scr != null && scr.asset != null)
			{
				scr = Resources.LoadAsync("RADIO/EN/" + r + "_" + (count>9?string.Empty+count:"0"+count) );
				count++;
				yield return scr;
			}
			count -= 2;
		}

		data.Add(r, count);
	}

	int GetMaxVersion(string r)
	{
		if (data != null)
			return data.ContainsKey(r) ? (int)data[r] : 0;

		return 0;
	}
}
