/*
 * Plays and controls named sounds for the scene. Each id is the name of a direct child that holds
 * an AudioSource; the child is found on first use and cached in a dictionary. Every public method
 * resolves the id first, so an unknown name throws before anything changes. The single instance
 * registers in Awake and is reached through the static instance property.
 */
using System.Collections.Generic;

using UnityEngine;

namespace galveLix
{
	public class SoundPlayer : MonoBehaviour
	{
        private static SoundPlayer _instance = null;

		private Dictionary<string, AudioSource> _audioSourceTable = new Dictionary<string, AudioSource>();

		public static SoundPlayer instance
		{
			get
			{
				if (_instance != null) return _instance;

				throw new UnityException("SoundPlayer instance is not initialized.");
			}
		}

		/// <summary>
		/// Searches the children once per id; later calls use the cache.
		/// </summary>
		private AudioSource getAudioSource(string id) 
		{
			if (!_audioSourceTable.ContainsKey(id))
			{
				if (transform.Find(id) == null)
				{
					throw new UnityException("Cannot find audio source '" + id + "'.");
				}
				_audioSourceTable[id] = transform.Find(id).GetComponent<AudioSource>();
			}
			return _audioSourceTable[id];
		}

		public float getVolume(string id)
		{
			AudioSource audio = getAudioSource(id);
			return audio.volume;
		}

		public void setVolume(string id, float volume)
		{
			AudioSource audio = getAudioSource(id);
			audio.volume = volume;
        }

        public float getTime(string id)
        {
            AudioSource audio = getAudioSource(id);
            return audio.time;
        }

        public void setTime(string id, float time)
        {
            AudioSource audio = getAudioSource(id);
            audio.time = time;
        }

		public bool isPlaying(string id)
		{
			AudioSource audio = getAudioSource(id);
			return audio.isPlaying;
		}

		/// <summary>
		/// Delay is in seconds: 0 starts playback at once through Play, and any other value goes
		/// through PlayDelayed.
		/// </summary>
		public void play(string id, float delay = 0)
		{
			AudioSource audio = getAudioSource(id);
			if (delay == 0)
			{
				audio.Play();
			}
			else
			{
				audio.PlayDelayed(delay);
			}
		}

		/// <summary>
		/// Stopping a source that is not playing does nothing.
		/// </summary>
		public void stop(string id)
		{
			AudioSource audio = getAudioSource(id);
			if (audio.isPlaying)
			{
				audio.Stop();
			}
		}

		public void Awake()
		{
			// A second live player throws, but a destroyed one compares equal to null, so the next
			// scene's player can register.
			if (_instance != null) throw new UnityException("SoundPlayer instance is already initialized.");

			_instance = this;
		}
	}
}
