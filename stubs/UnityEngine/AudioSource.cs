// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the speaker: at the end of each frame, a line "♪ name" goes to standard output
    /// for each clip started in that frame that is heard then.
    /// </summary>
    public class AudioSource : Component
    {
        static readonly List<AudioSource> started = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public void Play()
        {
            if (!started.Contains(this)) started.Add(this);
        }

        internal static void EndFrame()
        {
            foreach (AudioSource source in started.Where(s => s.volume > 0 && !ReferenceEquals(s.clip, null)))
                Console.WriteLine("♪ " + source.clip.name);
            started.Clear();
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Not used by the game; here so that its using lines compile.
    /// </summary>
    public class AudioMixer : Object { }
}
