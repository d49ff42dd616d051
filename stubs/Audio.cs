// Stand-in for the Unity engine's audio: the console is the speaker. See the README.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder that carries only its name.
    /// </summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        private bool muted;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool mute
        {
            get { return muted; }
            set
            {
                if (value != muted)
                    Console.WriteLine("[sound] " + clip.name + (value ? " muted" : " unmuted"));
                muted = value;
            }
        }

        public void Play()
        {
            Console.WriteLine("[sound] " + clip.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
