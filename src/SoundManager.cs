/*
 * Plays music and sound effects through one singleton that persists across scenes and owns three
 * AudioSources. One source is shared by the sound-effect methods, one plays background music, and
 * one plays clips from PlayDownSound and PlayPhoneExp. Init loads the SoundManager prefab from
 * Resources, and Awake binds the sources and reads the sound and music switches from PlayerPrefs.
 * Every method works on instance rather than this, so instance must exist before any of them is
 * called.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{	
	public static SoundManager instance;
	
	private AudioSource audio;
	private AudioSource music;
	private AudioSource audio_exp;
	
	public AudioClip bg_ui;
	public AudioClip bg_game;

    public AudioClip sfx_ball_collision;
    public AudioClip sfx_cushion_collision;
    public AudioClip sfx_cue_collision_strong;


	public AudioClip 	sfx_coins;
    public AudioClip 	sfx_dailyBonus;
    public AudioClip 	sfx_foul;
    public AudioClip 	sfx_levelUpStar;
    public AudioClip 	sfx_lose;
    public AudioClip 	sfx_loseTour;
    public AudioClip 	sfx_matchFound;
    public AudioClip 	sfx_pocket;
    public AudioClip 	sfx_win;
    public AudioClip 	sfx_winTour;
    public AudioClip 	sfx_your_turn;
    public AudioClip 	sfx_spinWin;
	
	public const int AUD_BUTTON_BACK = 0;
	public const int AUD_BUTTON_CLICK = 1;
	
	public AudioClip[] exp;
    
	/// <summary>
	/// Several constants share a value: AUD_HASTEL and AUD_PANEL_OPEN are both 2, and AUD_SEND_MSG
	/// and AUD_GET_DIAMOND are both 5, so a value alone does not tell which one was meant.
	/// </summary>
	public  const int AUD_HASTEL = 2;
    public  const int AUD_SEND_MSG = 5;

    public const int AUD_PANEL_OPEN = 2;
    public const int AUD_PANEL_CLOSE = 3;

	public const int AUD_PANEL_SELECT = 3;
	public const int AUD_GET_DIAMOND = 5;

    public const int AUD_MODEL_OPEN = 6;
    public const int AUD_MODEL_CLOSE = 7;

    public const int AUD_MATCHING = 8;
    public const int AUD_MATCH_SUCCESS = 9;
    public const int AUD_BUY_SUCCESS = 10;
    public const int AUD_GET_ITEM = 11;
    public const int AUD_GAME_WIN = 12;
    public const int AUD_GAME_LOSE = 13;

    public AudioClip[] newAudio;

    public const int AUD_BUYSUCCEES = 0;
    public const int AUD_CLOSE = 1; 
    public const int AUD_CONFIRM = 2;
    public const int AUD_EQUIP = 3;
    public const int AUD_SEND = 4;
    public const int AUD_SWITCHCLOTH = 5; 
    public const int AUD_TIP = 6;
    public const int AUD_WECHAT = 7;
    public const int AUD_TASK_CLICK = 8;
    public const int AUD_TASK_RIGHT = 9;
    public const int AUD_TASK_WRONG = 10;
    public const int AUD_TASK_WIN = 11;
    
    /// <summary>
    /// BGM_UI and BGM_GAME match the two cases PlayBackground switches on.
    /// </summary>
    public const int BGM_UI = 0; 
	public const int BGM_GAME = 1;
   
	/// <summary>
	/// PlayerPrefs keys that store each switch as 1 for on or 0 for off; a missing key reads as on.
	/// </summary>
	public const string S_PREFS_MUSIC = "isMusicOn";
    public const string S_PREFS_SOUND = "isSoundOn"; 
    public bool isSoundOn = true;
    public bool isMusicOn = true;

	public void DoSomeThings()
	{
		
	}

    public static void Init()
    {
        if (instance == null)
        {
            // Awake on the new object already sets instance, so the assignment below reads back
            // the same component.
            GameObject go = Instantiate(Resources.Load<GameObject>("SoundManager")); 
            DontDestroyOnLoad(go);
            instance = go.GetComponent<SoundManager>();
        }
    }
	
	void Awake()
	{
		// Every Awake overwrites instance, so a second SoundManager in a scene replaces the first
		// as the one the static methods use.
		DontDestroyOnLoad(this);
		instance = this;
		
		// GetComponents order decides each role: index 0 is the effect source, 1 is music and 2 is
		// audio_exp, so the object needs at least three AudioSources.
		AudioSource[] a = this.GetComponents<AudioSource>();
		audio = a[0];
		music = a[1];
		audio_exp = a[2];

        isSoundOn = (PlayerPrefs.GetInt(S_PREFS_SOUND, 1) == 1) ? true : false;
        isMusicOn = (PlayerPrefs.GetInt(S_PREFS_MUSIC, 1) == 1) ? true : false;
	}
	
    public bool getSound()
    {
        return isSoundOn;
    }

    public void setSound()
    {
        isSoundOn = !isSoundOn;
        PlayerPrefs.SetInt(S_PREFS_SOUND, isSoundOn ? 1 : 0);
    }

    /// <summary>
    /// Unlike setSound and setMusic, these two change only the in-memory switches and do not write
    /// PlayerPrefs, so the next Awake restores the saved values.
    /// </summary>
    public void setSoundOn()
    {
        isSoundOn = true;
        isMusicOn = true;
    }

    public void setSoundOff()
    {
        isSoundOn = false;
        isMusicOn = false;
        // Only music is stopped; a clip already playing on the other two sources continues.
        StopBackground(); 
    }

    public void setMusic()
    {
        isMusicOn = !isMusicOn;
        PlayerPrefs.SetInt(S_PREFS_MUSIC, isMusicOn ? 1 : 0);
    }

    /// <summary>
    /// For background music, it plays when isMusicOn is set and stops otherwise. For effects, it
    /// plays the shared source and then resets its volume to 1, so a caller wanting another volume
    /// must set it after this call.
    /// </summary>
    private void Play(bool isBackground = false)
	{
        if (isBackground)
        {
            if (isMusicOn)
            { 
                instance.music.Play();
            }
            else
            {
                StopBackground();
            }
        }
        else
        {
            if (isSoundOn)
            {
                instance.audio.Play();
                instance.audio.volume = 1;
            }
        }
    }
	
	public void PlayBackground(int _type)
	{
		// Any value other than 0 or 1 keeps the current clip and volume and still calls
		// Play(true).
		switch(_type) 
		{
			case 0:
				instance.music.clip = instance.bg_ui;
                instance.music.volume = 0.03f;
				break;
			case 1:
				instance.music.clip = instance.bg_game;
				instance.music.volume = 0.1f;
				break;
		}
		instance.Play(true);
	}

    public void StopBackground()
    {
        instance.music.Stop();
    }
	
	public bool GetDownSoundIsPlaying()
	{
		return  instance.audio_exp.isPlaying;
	}
	
	/// <summary>
	/// Unlike PlayPhoneExp, this ignores isSoundOn.
	/// </summary>
	public void PlayDownSound(AudioClip _sound)
	{
		instance.audio_exp.clip = _sound;
		instance.audio_exp.volume = 1;
		instance.audio_exp.Play();
	}
	
	public void StopDownSound()
	{
		instance.audio_exp.Stop();
	}
	
	public void PlayPhoneExp(string _stage, string _name)
	{
		if(isSoundOn)
		{
		    // Loads Sound/Phone/<stage>/<name> from Resources on each call; a missing asset gives
		    // a null clip.
		    instance.audio_exp.clip =  (AudioClip)Resources.Load("Sound/Phone/"+_stage+"/"+_name, typeof (AudioClip));    
		    instance.audio_exp.volume = 1;
		    instance.audio_exp.Play();
		}
	}

    public void PlayNewAUD(int _index, bool _isLoop = false)
    {
        if (isSoundOn)
        {
            // _index must be below newAudio.Length, or the array access throws.
            instance.audio.clip = instance.newAudio[_index];
            instance.audio.volume = 1;
            // The loop flag stays on the shared source and the static Play methods do not change
            // it, so later clips there keep looping until PlayNewAUD runs with _isLoop false.
            instance.audio.loop = _isLoop;
            instance.audio.Play();
        }
    }

    public void StopNewAUD()
    {
        // Stops also while sound is off, so a loop started before it was turned off ends.
        instance.audio.Stop(); 
    }

    /// <summary>
    /// Static entry points: they throw if Init has not run and no SoundManager has woken in the
    /// scene.
    /// </summary>
    public static void PlayStrongCueCollision()
    {
        instance.audio.clip = instance.sfx_cue_collision_strong;
        instance.Play();
    }

    public static void PlayStrongBallCollision()
    {
        instance.audio.clip = instance.sfx_ball_collision;
        instance.audio.volume = 1.0f;
        instance.Play();
    }
    
    public static void PlayWeakBallCollision()
    {
        instance.audio.clip = instance.sfx_ball_collision;
        instance.Play();
        // This is set after Play because Play resets the volume to 1; the 0.2 stays until the next
        // call to Play.
        instance.audio.volume = 0.2f;
    }

    public static void PlayCushionCollision()
    {
        instance.audio.clip = instance.sfx_cushion_collision;
        instance.Play();
    }

    public static void PlayCoins()
    {
        instance.audio.clip = instance.sfx_coins;
        instance.Play();
    }

    public static void PlayDailyBonus()
    {
        instance.audio.clip = instance.sfx_dailyBonus;
        instance.Play();
    }

    public static void PlayFoul()
    {
        instance.audio.clip = instance.sfx_foul;
        instance.Play();
    }

    public static void PlayLevelUpStar()
    {
        instance.audio.clip = instance.sfx_levelUpStar;
        instance.Play();
    }

    public static void PlayLose()
    {
        instance.audio.clip = instance.sfx_lose;
        instance.Play();
    }

    public static void PlayLoseTour()
    {
        instance.audio.clip = instance.sfx_loseTour;
        instance.Play();
    }


    public static void PlayMatchFound()
    {
        instance.audio.clip = instance.sfx_matchFound;
        instance.Play();
    }

    public static void PlayPocket()
    {
        instance.audio.clip = instance.sfx_pocket;
        instance.Play();
    }

    public static void PlayWin()
    {
        instance.audio.clip = instance.sfx_win;
        instance.Play();
    }

    public static void PlayWinTour()
    {
        instance.audio.clip = instance.sfx_winTour;
        instance.Play();
    }

    public static void PlayYourTurn()
    {
        instance.audio.clip = instance.sfx_your_turn;
        instance.Play();
    }

    public static void PlaySpinWin()
    {
        instance.audio.clip = instance.sfx_spinWin;
        instance.Play();
    }
}
