/*
 * Hides its GameObject when a collision handed to Coll strikes this object's own collider faster
 * than destroyPower along the contact normal.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class DestroybleCarElement : MonoBehaviour {

	public float destroyPower = 6.0f;

	void Start() {

	}

	public void Coll(Collision collision) {
		for (int i = 0; i < collision.contacts.Length; i++) {
			if (collision.contacts[i].thisCollider == GetComponent<Collider>()) {
				// Relative velocity (10,0,0) and normal (0.6,0.8,0) project to speed 6, which is
				// not above 6, so the part stays.
				float impactSpeed = Vector3.Project(collision.relativeVelocity, collision.contacts[i].normal).magnitude;

				if (impactSpeed > destroyPower) {
					gameObject.SetActive(false);
				}
			}
		}
	}
}
