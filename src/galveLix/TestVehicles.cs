/*
 * Vehicle damage test scene. Awake disables every AI and Car component under the Vehicles child.
 * Start then calls hitInvoke every 2.5 s after a 1.5 s delay: it hits the first vehicle, then
 * restores it, then cancels the repeat. A red gizmo sphere marks the hit point.
 */
using UnityEngine;

namespace galveLix {
	public class TestVehicles : MonoBehaviour {
		public DestructibleVehicle vehicle;
		public DestructibleVehicle vehicle_2;
		public DestructibleVehicle vehicle_3;
		
		private Vector3 _hitPosition = Vector3.zero;
		private float _destructionProgress = 0.25f;
		private float _restorationProgress = 0.25f;
		
		public TestVehicles() {
		}
		
		private void hitInvoke() {
			// Both progress values start at 0.25 and rise by 0.25 per call. That gives 8 hits
			// (0.25 to 2.0), then 4 restores (0.25 to 1.0), and the 13th call cancels.
			if(_destructionProgress <= 2) {
				vehicle.hit(_hitPosition, Vector3.up*10, 5);
				_destructionProgress += 0.25f;
			} else if(_restorationProgress <= 1) {
				vehicle.restore(5);
				_restorationProgress += 0.25f;
			} else {
				CancelInvoke("hitInvoke");
			}
		}
		
		private void restoreInvoke() {
			vehicle_3.restore(5);
			vehicle_2.restore(10);
			vehicle.restore(15);
		}
		
		public void Awake() {
			Transform t = transform.Find("Vehicles");
			AI[] bots = t.GetComponentsInChildren<AI>();
			foreach(AI bot in bots) {
				bot.enabled = false;
			}
			
			Car[] players = t.GetComponentsInChildren<Car>();
			foreach(Car player in players) {
				player.enabled = false;
			}
		}
		
		public void Start() {
			InvokeRepeating("hitInvoke", 1.5f, 2.5f);
		}
		
		public void OnDrawGizmos() {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(_hitPosition, 0.5f);
		}
		
		public void Update() {
			
		}
	}
}
