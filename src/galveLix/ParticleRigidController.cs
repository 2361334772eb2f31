/*
 * Holds the body-piece transform a pooled debris object stands in for, set when knocked off and
 * read by restore.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class ParticleRigidController : MonoBehaviour
	{
		public Transform particleTransform;

		public void OnEnable()
		{
		}

		public void OnDisable()
		{
		}
	}
}
