// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): audio sources, clips, the listener and
// the mixer with its groups and snapshots. Nothing is heard: a source keeps its settings and playback
// position, and each play is printed when AudioSource.print is set.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        // A blank placeholder (Resources gives these for art): one second of silence.
        public AudioClip()
        {
            samples = 44100;
            frequency = 44100;
        }
    }

    public class AudioSource : Behaviour
    {
        public static bool print;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioMixerGroup outputAudioMixerGroup;

        private bool _playing;
        private float _delay;
        private float _position;

        // Playing from Play until Stop, or until a clip that does not loop reaches its end.
        public bool isPlaying { get { return _playing; } }

        public float time
        {
            get { return _position; }
            set { _position = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        // As in Unity, a source that is disabled or on an inactive object, or has no clip, does not play.
        public void PlayDelayed(float delay)
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy)
                return;
            _playing = true;
            _delay = delay;
            _position = 0f;
            Record(clip);
        }

        public void Stop()
        {
            _playing = false;
            _position = 0f;
        }

        private void Record(AudioClip played)
        {
            if (print)
                System.Console.Out.WriteLine("Audio: " + gameObject.name + ": " + played.name);
        }

        // Playback runs on real (unscaled) time, as Unity's audio does, and stops with the source.
        private void Update()
        {
            if (!_playing || AudioListener.pause)
                return;
            if (clip == null)
            {
                Stop();
                return;
            }
            float step = Time.unscaledDeltaTime;
            if (_delay > 0f)
            {
                float wait = Math.Min(_delay, step);
                _delay -= wait;
                step -= wait;
            }
            _position += step * Math.Abs(pitch);
            if (_position >= clip.length)
            {
                if (loop && clip.length > 0f)
                    _position %= clip.length;
                else
                    Stop();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    // A blank mixer (Resources gives one for "AudioMixer") starts with "Master" alone; a group path
    // asked for that it does not hold yet is added, so lookups by the game's group paths find a group.
    public class AudioMixer : Object
    {
        private readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();

        public AudioMixer()
        {
            Group("Master");
        }

        private AudioMixerGroup Group(string path)
        {
            foreach (AudioMixerGroup group in _groups)
                if (group.path == path)
                    return group;
            int slash = path.LastIndexOf('/');
            if (slash > 0)
                Group(path.Substring(0, slash));
            AudioMixerGroup added = new AudioMixerGroup { name = path.Substring(slash + 1), path = path };
            _groups.Add(added);
            return added;
        }

        // The group at subPath first, then the groups under it.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            List<AudioMixerGroup> found = new List<AudioMixerGroup> { Group(subPath.Trim('/')) };
            foreach (AudioMixerGroup group in _groups)
                if (group.path.StartsWith(found[0].path + "/"))
                    found.Add(group);
            return found.ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal string path;
    }

    public class AudioMixerSnapshot : Object
    {
        // The snapshot most recently transitioned to, over all mixers.
        public static AudioMixerSnapshot current { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            current = this;
        }
    }
}
