/*
 * Wraps one vehicle part's transform, records its original local pose and tracks whether the part
 * is attached. The neighbour list and neighborCount let DestructibleVehicle rank how firmly a
 * piece is held. The piece's name serves as its pool key.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

using System.Collections.Generic;

namespace galveLix
{
	public class ParticleData
	{
		/// <summary>
		/// Filled by DestructibleVehicle.calculateCoherence; addNeighbor keeps out duplicates.
		/// </summary>
		public List<ParticleData> _neighborDataList = new List<ParticleData>();
		
		private Transform _transform;
		
		public MeshRenderer meshRenderer;
		
		private Vector3 _originalPosition;
		private Quaternion _originalRotation;
		
		public float distance;
		
		public float animationTime;
		public float animationTimeIncrement;
		
		public GameObject rigidObject;
		public bool isAnimated;
		
		private bool _isEnabled = true;
		
		public ParticleData(Transform transform)
		{
			_transform = transform;
			_originalPosition = transform.localPosition;
			_originalRotation = transform.localRotation;
		}

		/// <summary>
		/// Assigning a non-null transform also reactivates it and resets its local position, but
		/// not its rotation.
		/// </summary>
		public Transform transform
		{
			get { return _transform; }
			set
			{
				_transform = value;
				if (_transform != null) {
					_transform.gameObject.SetActive(true);
					_transform.localPosition = _originalPosition;
				}
			}
		}

		public Vector3 localScale
		{
			get { return _transform.localScale; }
		}
		
		public Vector3 originalPosition
		{
			get { return _originalPosition; }
		}

		public Quaternion originalRotation
		{
			get { return _originalRotation; }
		}
		
		public Vector3 position
		{
			get { return _transform.position; }
		}
		
		public Quaternion rotation
		{
			get { return _transform.rotation; }
		}
		
		public string name
		{
			get { return _transform.name; }
		}
		
		public void addNeighbor(ParticleData neighbor)
		{
			if (!this._neighborDataList.Contains(neighbor)) {
				this._neighborDataList.Add(neighbor);
			}
		}
		
		public void removeNeighbor(ParticleData neighbor)
		{
			if (this._neighborDataList.Contains(neighbor)) {
				this._neighborDataList.Remove(neighbor);
			}
		}

		/// <summary>
		/// Counts only enabled neighbours, so the value drops as nearby pieces are knocked off.
		/// </summary>
		public int neighborCount
		{
			get
			{
				var result = 0;
				for (int i = 0; i < _neighborDataList.Count; i++) {
					var particleData = _neighborDataList[i];
					if (particleData.isEnabled) {
						result++;
					}
				}
				return result;
			}
		}
		
		/// <summary>
		/// Switches the wrapped GameObject on or off, so a transform must be set whenever this is
		/// assigned.
		/// </summary>
		public bool isEnabled
		{
			get { return _isEnabled; }
			set
			{
				_isEnabled = value;
				_transform.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Puts the part back to its recorded local pose at unit scale and enables it.
		/// </summary>
		public void reset()
		{
			_transform.localPosition = _originalPosition;
			_transform.localRotation = _originalRotation;
			_transform.localScale = Vector3.one;

			isEnabled = true;
		}
	}
}
