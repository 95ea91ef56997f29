// Stand-in for Unity's built-in components the scripts use: AudioSource (nothing is heard; it keeps
// its clip, volume and play time), Animator and ParticleSystem (they record what was asked),
// Collider2D (no physics), and UnityEngine's Social API, which hands on to the active platform.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> sources = new List<AudioSource>();

        public AudioSource() { sources.Add(this); }

        AudioClip current;

        /// <summary>A different clip stops what was playing.</summary>
        public AudioClip clip
        {
            get { return current; }
            set
            {
                if (value != current)
                    Stop();
                current = value;
            }
        }

        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play()
        {
            time = 0f;
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }

        public void UnPause() { isPlaying = true; }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        /// <summary>Play time runs on; a clip that does not loop ends after its length.</summary>
        internal static void Advance(float seconds)
        {
            sources.RemoveAll(s => s.destroyed);
            foreach (AudioSource s in sources)
                if (s.isPlaying)
                {
                    s.time += seconds;
                    if (!s.loop && (s.clip == null || s.time >= s.clip.length))
                        s.Stop();
                }
        }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class ParticleSystem : Component
    {
        public int timesPlayed { get; private set; }

        public void Play() { timesPlayed++; }
    }

    public class Collider2D : Behaviour { }

    public static class Social
    {
        /// <summary>The platform Social hands on to; PlayGamesPlatform.Activate sets it.</summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The base of the UI widgets, as in Unity.</summary>
    public class UIBehaviour : Behaviour { }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) { listeners.Add(call); }

        public void RemoveListener(Action<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in listeners.ToArray())
                call(arg);
        }
    }
}
