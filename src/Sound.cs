/*
 * Serializable settings for one named sound, edited in the inspector. AudioManager attaches the
 * AudioSource at runtime and copies volume and pitch to it whenever the sound is played.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound 
{
    public string name;
    public AudioClip clip;
    public bool loop;
    public bool mute;
    public AudioMixerGroup mixerGroup;

    [Range(0f, 1f)]
    public float volume = 0.75f;
    [Range(0f, 1f)]
    public float volumeVariance = 0.1f;
    [Range(0.1f, 3f)]
    public float pitch = 1f;
    [Range(0f, 1f)]
    public float pitchVariance = 0.1f;

    [HideInInspector]
    public AudioSource source;
}
