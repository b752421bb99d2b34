// A plain stand-in for the game engine's audio: sources remember what they play and for how long
// (a clip lasts its length in real time); no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; } = 1;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float end;
        readonly List<float> shots = new List<float>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;

        static float Now => Engine.realTime;

        public bool isPlaying
        {
            get
            {
                shots.RemoveAll(t => t <= Now);
                return playing && (loop || Now < end) || shots.Count > 0;
            }
        }

        public void Play()
        {
            playing = clip != null;
            if (playing) end = Now + clip.length;
        }

        public void Stop()
        {
            playing = false;
            shots.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) shots.Add(Now + clip.length);
        }
    }
}
