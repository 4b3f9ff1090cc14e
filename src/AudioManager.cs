using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton playing the music and the sounds; the music and sound states are saved through
/// SaveManager.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager sharedInstance;
    public static AudioManager instance
    {
        get { return sharedInstance; }
    }

    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip[] musicClips; // indexed by MusicClip
    public AudioClip[] soundClips; // indexed by SoundClip

    public bool isMusicOn { get; private set; }
    public bool isSoundOn { get; private set; }

    void Awake()
    {
        sharedInstance = this;
        isMusicOn = true;
        isSoundOn = true;
    }

    public void PlayMusic(MusicClip iClip)
    {
        if (isMusicOn)
        {
            musicSource.clip = musicClips[(int)iClip];
            musicSource.loop = true;
            musicSource.Play();
        }
    }

    public void StopAllMusic()
    {
        musicSource.Stop();
    }

    public void PlaySound(SoundClip iClip)
    {
        if (isSoundOn)
        {
            soundSource.PlayOneShot(soundClips[(int)iClip]);
        }
    }

    public void ToggleMusic()
    {
        isMusicOn = !isMusicOn;
        if (isMusicOn)
            PlayMusic(MusicClip.MenuMusic);
        else
            StopAllMusic();
        GameManager.instance.saveMan.NeedToSaveSoundStates();
    }

    public void ToggleSound()
    {
        isSoundOn = !isSoundOn;
        GameManager.instance.saveMan.NeedToSaveSoundStates();
    }

    /// <summary>
    /// Nests the states under "soundStatesSaveString", as PlayerManager does with its values.
    /// </summary>
    public string GetJSONString()
    {
        Dictionary<string, object> soundStates = new Dictionary<string, object>();
        soundStates["musicOn"] = isMusicOn;
        soundStates["soundOn"] = isSoundOn;

        Dictionary<string, object> saveString = new Dictionary<string, object>();
        saveString["soundStatesSaveString"] = soundStates;
        return MiniJSON2.Json.Serialize(saveString);
    }

    /// <summary>
    /// A missing state, or a save that fails to parse, turns that state on.
    /// </summary>
    public void SetSaveVars(string iJSONString)
    {
        Dictionary<string, bool> savedVars = new Dictionary<string, bool>();
        Dictionary<string, object> jsonObject = (MiniJSON2.Json.Deserialize(iJSONString) as Dictionary<string, object>);
        if (jsonObject != null && jsonObject.ContainsKey("soundStatesSaveString"))
        {
            savedVars = ToolScript.ConvertToBoolDictionary(jsonObject["soundStatesSaveString"] as Dictionary<string, object>);
        }

        isMusicOn = !savedVars.ContainsKey("musicOn") || savedVars["musicOn"];
        isSoundOn = !savedVars.ContainsKey("soundOn") || savedVars["soundOn"];
    }
}
