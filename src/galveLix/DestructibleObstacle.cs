/*
 * Swaps an obstacle from its Solid child to its Broken child when anything enters its trigger,
 * disabling the collider and playing a random hit clip. Awake caches the children and wraps each
 * Rigidbody under Broken in an ObstacleParticleData. OnDisable uses that data to reset every piece
 * and restore the solid state, so the obstacle is whole again when re-enabled.
 */
using System.Collections.Generic;

using UnityEngine;

namespace galveLix
{
	public class DestructibleObstacle : MonoBehaviour
	{
		[Tooltip("Array of hit sound variations.")]
		public AudioClip[] hits;

		[Tooltip("Delay before hit sound starts playing.")]
		public float hitSoundDelay;

		public static float durationLife = 4f;

		protected AudioSource _hitAudioSource;

		protected Transform _solidTransform;

		protected Transform _brokenTransform;

		protected Collider _collider;

		protected List<ObstacleParticleData> _particleDataList = new List<ObstacleParticleData>();

		/// <summary>
		/// The collider is optional; Solid and Broken must exist.
		/// </summary>
		public virtual void explode()
		{
            if (_collider != null)
            {
                _collider.enabled = false;
            }
			_solidTransform.gameObject.SetActive(false);
			_brokenTransform.gameObject.SetActive(true);
			playExplodeSound();
		}

		/// <summary>
		/// Picks a random clip from hits and plays it after hitSoundDelay; an obstacle without a
		/// HitSound plays nothing. The clip stays set after the first play, so later explosions of
		/// the same obstacle make no sound.
		/// </summary>
		public void playExplodeSound()
		{
			if (_hitAudioSource != null && _hitAudioSource.clip == null)
			{
				_hitAudioSource.clip = hits[Random.Range(0, hits.Length)];
				_hitAudioSource.PlayDelayed(hitSoundDelay);
			}
		}

		public virtual void Awake()
		{
			_collider = GetComponent<Collider>();
			if (transform.Find("HitSound"))
			{
				_hitAudioSource = transform.Find("HitSound").GetComponent<AudioSource>();
			}
			_solidTransform = transform.Find("Solid");
			_brokenTransform = transform.Find("Broken");
			// Creates one data object per Rigidbody piece under Broken; OnDisable later uses them
			// to reset the pieces.
			Rigidbody[] rigidbodies = _brokenTransform.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rigidbody in rigidbodies)
			{
				ObstacleParticleData data = new ObstacleParticleData(rigidbody.transform);
				_particleDataList.Add(data);
			}
		}

		public virtual void OnDisable()
		{
			for (int i = 0; i < _particleDataList.Count; i++)
			{
				ObstacleParticleData data = _particleDataList[i];
				data.meshRenderer.enabled = true;
				data.reset();
			}
            if (_collider != null)
            {
                _collider.enabled = true;
            }
			_solidTransform.gameObject.SetActive(true);
			_brokenTransform.gameObject.SetActive(false);
		}

		public void OnTriggerEnter(Collider collider)
		{
			Console.trace("OnTriggerEnter(): " + collider.name);
			explode();
		}
	}
}
