/*
 * Plays background music that survives scene loads, keeping only one instance alive. Awake keeps
 * the first instance and starts the clip for its type; any later instance only passes a different
 * type on through nextTypeAfterLoad and destroys itself. The Idle coroutine, started in Start,
 * polls every 0.05 seconds and drives fade-in, timed fade-out and track changes through volMul,
 * time and the two fade flags. The music slider value multiplies the final volume.
 */
using UnityEngine;
using System.Collections;

public class MusicManager2 : MonoBehaviour
{
    public int playTime=180;

    public eMusic type;
    public AudioClip[] songs;

    /// <summary>
    /// Index into songs: 0 for menu, 1 for base, 2 for battle start, 3 and up for further battle
    /// tracks.
    /// </summary>
    private int songNum;
    private static MusicManager2 instance;
    AudioSource audios;
	/// <summary>
	/// Type queued by a later instance's Awake, or -1 when nothing is pending; a later instance of
	/// the same type queues nothing, so the current music just continues.
	/// </summary>
	private int nextTypeAfterLoad = -1;

    /// <summary>
    /// Fade factor from 0 to 1; it starts at 0, so the first clip begins silent and fades in.
    /// </summary>
    float volMul;
    bool fadeOut = false, fadeIn = true;
    float time;

    public void Awake()
    {
        if (instance != null)
        {
			if(type != instance.type)
			{
				instance.nextTypeAfterLoad = (int)type;
			}
            Destroy(gameObject);
        }
        else
        {
            audios = GetComponent<AudioSource>();
            instance = this;
            Play(type);
            DontDestroyOnLoad(gameObject);
            songNum = 0;
        }
    }

    public void Start()
    {
		StartCoroutine(Idle());
    }

    void Play(eMusic t)
    {
        type = t;
        switch (type)
        {
            case eMusic.menu: 
                songNum = 0;  
                break;
            case eMusic.inbase: 
                songNum = 1;  
                break;
            case eMusic.battle: 
                songNum = 2; 
                break;
        }
        Play();
    }

    void PlayNext()
    {
        switch (type)
        {
            case eMusic.menu:
            case eMusic.inbase: 
                songNum = 1;  
                break;
            case eMusic.battle:
                // Random.Range with ints excludes the upper bound, so this picks index 3 up to
                // songs.Length - 1.
                songNum = Random.Range(3, songs.Length);
                break;
        }
        Play();
    }

    void Play()
    {
        audios.Stop();
        audios.clip = songs[songNum];
        // Songs 0 and 2 play once to their end; fading out 2 seconds early matches the fade length
        // of 40 steps of 0.025, one every 0.05 seconds.
        if (songNum == 0 || songNum == 2)
            time = Time.time + audios.clip.length - 2;
        else
            time = Time.time + playTime;
        audios.Play();
    }

    public IEnumerator Idle()
    {
		float vol = MUI_data.GetFloat(eSlider.music);
        time = Time.time + playTime;
        audios.volume = vol * volMul;

        while (true)
        {
			//HACK: при смене музыки надо дождаться завершения текущего Fade-а (например при смене базы в процессе процедуги бандита нельзя менять музыку, пусть будет базовая до конца)
			if(nextTypeAfterLoad >= 0)
			{
				if(Fade.IsFadingIn() == false || Fade.GetVal() < 0.5f)
				{
					type = (eMusic)nextTypeAfterLoad;
					nextTypeAfterLoad = -1;
					// The current song fades to silence first, and then PlayNext picks a clip for
					// the new type.
					fadeOut = true;
				}
			}
            if (MUI_data.GetFloat(eSlider.music) > 0.1f)
            {
                // A finished clip is replaced at once, and the new one fades in from silence over
                // the next 2 seconds.
                if (!audios.isPlaying)
                {
                    PlayNext();
                    fadeIn = true;
                    volMul = 0;
                    time = Time.time + playTime;
                }
                if (fadeOut)
                {
                    if (volMul > 0)
                    {
                        volMul -= 0.025f;
                        audios.volume = vol * volMul;
                    }
                    else
                    {
                        fadeIn = true;
                        fadeOut = false;
                        PlayNext();
                    }
                }
                else if (fadeIn)
                {
                    if (volMul < 1)
                    {
                        volMul += 0.025f;
                        audios.volume = vol * volMul;
                    }
                    else fadeIn = false;
                }
                else if (time < Time.time)
                {
                    fadeOut = true;
                    fadeIn = false;
                    time = Time.time + playTime;
                }
                if(vol != MUI_data.GetFloat(eSlider.music))
                {
					vol = MUI_data.GetFloat(eSlider.music);
					audios.volume = vol * volMul;
                }
            }
            else if (MUI_data.GetFloat(eSlider.music) < 0.1f)
            {
                if (audios.isPlaying)
                {
                    audios.Stop();
                }
            }   
            yield return new WaitForSeconds(0.05f);
        }
    }

}
