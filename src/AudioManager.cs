/*
 * Holds the game's sounds on one object that is kept across scene loads and reachable through a
 * static instance. Awake gives each Sound its own AudioSource on the shared mixer group. Play
 * finds a sound by name and starts it, and Update mutes the "Theme" source every frame from the
 * Music preference.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioMixerGroup mixerGroup;
    public Sound[] sounds;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        } else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.mute = s.mute;
            s.source.outputAudioMixerGroup = mixerGroup;
        }
    }

    public void Play(string sound)
    {
        // The first Sound with a matching name wins; an unknown name logs a warning and plays
        // nothing.
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        
        // When the SFX preference is 0, every sound except "Theme" is skipped; music muting is
        // handled separately in Update.
        if (PlayerPrefs.GetInt("SFX",1) == 0 && sound.CompareTo("Theme")!=0)
        {
            return;
        }
        
        s.source.volume = s.volume;
        s.source.pitch = s.pitch;

        s.source.Play(); 
    }

    void Start()
    {
        Play("Theme");
    }
    
    void Update()
    {
        Sound s = Array.Find(sounds, item => item.name == "Theme");
        
        //MUSIC
        if (PlayerPrefs.GetInt("Music",1)==0)
            s.source.mute = true;
        else
            s.source.mute = false;
    }

}
