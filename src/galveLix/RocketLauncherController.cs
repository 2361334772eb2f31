/*
 * A turret that sweeps its support around the vertical axis and, every half second, fires one of
 * its loaded rockets at the first racer car near an aim point ahead of the support. Each shot uses
 * a pooled Rocket, hides the spent rocket model and starts a reload pause. Firing stops once every
 * rocket model is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using branoren;
using galveLix;

namespace galveLix
{
	public class RocketLauncherController : MonoBehaviour
	{
		public float targetLevel;
		
		private Transform _supportTransform;
		private Transform _launcherTransform;
		private Transform[] _rocketTransforms;
		/// <summary>
		/// Starts at 1 because GetComponentsInChildren includes the Launcher transform itself at
		/// index 0.
		/// </summary>
		private int _rocketIndex = 1;
		private int _reloadCounter;
		private List<Racer> _racerList;

		private void fire(Car car)
		{
			Transform rocketTransform = _rocketTransforms[_rocketIndex];
			Rocket rocketInstance = ObjectPool.getInstance<Rocket>("Rocket", true);
			rocketInstance.transform.position = rocketTransform.position;
			rocketInstance.transform.rotation = rocketTransform.rotation;
			// No shooter is passed, so these hits credit no racer achievements.
			rocketInstance.activate(null, car);
			rocketTransform.gameObject.SetActive(false);
			// Eight skipped ticks at 0.5 s mean the next check comes 4.5 s after this shot.
			_reloadCounter = 8;
			_rocketIndex++;

			if ( _rocketIndex == _rocketTransforms.Length )
			{
				CancelInvoke("updateInvoker");
			}
		}

		/// <summary>
		/// Fire invoker.
		/// </summary>
		private void updateInvoker()
		{
			if ( _reloadCounter > 0 )
			{
				_reloadCounter--;
				return;
			}

			// The aim point turns with the support: it sits 11 units ahead, raised by targetLevel,
			// and a car within 6 units of it is fired at.
			Vector3 targetPosition = _supportTransform.position + _supportTransform.forward*11.0f;
			targetPosition.y += targetLevel;

			for ( int i = 0; i < _racerList.Count; i++ )
			{
				Racer racer = _racerList[i];
				Car car = racer.ai.GetCar();

				if ( Vector3.Distance(targetPosition, car.transform.position) < 6.0f )
				{
					fire(car);
					break;
				}
			}
		}

        public void Awake()
        {
			_supportTransform = transform.Find("Support");
			_launcherTransform = _supportTransform.Find("Launcher");
			_rocketTransforms = _launcherTransform.GetComponentsInChildren<Transform>();
        }

		public void Start()
		{
			InvokeRepeating("updateInvoker", 1.0f, 0.5f);
			_supportTransform.Rotate(Vector3.up, UnityEngine.Random.value*360.0f);

			LevelRace levelRace = (Level.instance as GrandPrix).levelRace;
			_racerList = levelRace.raceManager.racers;
		}

		public void OnBecameVisible()
		{
			enabled = true;
		}

		public void OnBecameInvisible()
		{
			enabled = false;
		}

		public void Update()
		{
			_supportTransform.Rotate(Vector3.up, 25.0f*Time.deltaTime);
		}
	} // RocketLauncherController
} // namespace galveLix
