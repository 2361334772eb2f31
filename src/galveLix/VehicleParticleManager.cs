/*
 * Holds vehicle particle and spare-part objects under one scene-wide manager, so other code can
 * hand them over and take them back later. Adding an object reparents it under this transform,
 * places it in world space, activates it and records it in one of two lists. Extracting removes it
 * from its list and returns it unchanged, so the caller handles any placement or deactivation.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace galveLix
{
	public class VehicleParticleManager : MonoBehaviour
    {
        private static VehicleParticleManager _instance = null;

        private List<GameObject> _particleList = new List<GameObject>();

        private List<GameObject> _spareList = new List<GameObject>();

        public static VehicleParticleManager instance
        {
            get
            {
                if (_instance != null) return _instance;

                throw new UnityException("VehicleParticleManager instance is not initialized.");
            }
        }

		public void Awake() 
        {
            // A second live manager throws, but a destroyed one compares equal to null, so the
            // next scene's manager can register.
            if (_instance != null) throw new UnityException("VehicleParticleManager instance is already initialized.");

            _instance = this;
        }

		public void Start()
		{
		}

		public void addParticle(GameObject particle, Vector3 position, Quaternion rotation, Vector3 localScale)
		{
			particle.transform.SetParent(transform);
			particle.transform.position = position;
            particle.transform.rotation = rotation;
            particle.transform.localScale = localScale;
            particle.SetActive(true);
			_particleList.Add(particle);
		}

		public void addSpare(GameObject particle, Vector3 position, Quaternion rotation, Vector3 localScale)
		{
			particle.transform.SetParent(transform);
			particle.transform.position = position;
			particle.transform.rotation = rotation;
            particle.transform.localScale = localScale;
            particle.SetActive(true);
			_spareList.Add(particle);
		}

		/// <summary>
		/// Looks up by reference; an object that was never added, or was already extracted, throws.
		/// </summary>
		public GameObject extractSpare(GameObject spareObject)
		{
			int index = _spareList.IndexOf(spareObject);
			if (index > -1)
			{
				GameObject spare = _spareList[index];
				_spareList.RemoveAt(index);
				return spare;
			}
			throw new UnityException("Cannot extract spare '" + spareObject.name + "'.");
		}

		/// <summary>
		/// Takes the newest count particles off the end of the list, in stored order. With 5 stored
		/// and count 2, indices 3 and 4 are returned. A count of zero or less throws.
		/// </summary>
		public GameObject[] extractParticles(int count)
		{
			if (count > 0)
			{
				GameObject[] extracted = new GameObject[count];
				int index = _particleList.Count - count;
				_particleList.CopyTo(index, extracted, 0, count);
				_particleList.RemoveRange(index, count);
				return extracted;
			}
			throw new UnityException("Cannot extract 0 particles.");
		}
	}
}
