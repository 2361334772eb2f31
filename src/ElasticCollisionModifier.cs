/*
 * On every collision the rigidbody gets an upward velocity change of 4.5 and the Body child a
 * squash impulse. Each frame a damped spring then pulls the y scale back toward 1, with x and z
 * moving opposite to y.
 */
using UnityEngine;

public class ElasticCollisionModifier : MonoBehaviour
{
	public float elasticity = 0.8f;
	public float strength = 0.1f;
	private float desireScale = 1.0f;
	float py = 0.0f;

	Transform _bodyTransform;
	Rigidbody _rigidbody;

	public void OnCollisionEnter(Collision collision)
	{
		py = -0.075f;
		_rigidbody.AddForce(Vector3.up * 4.5f, ForceMode.VelocityChange);
	}

	public void Awake()
	{
		_bodyTransform = transform.Find("Body");
		_rigidbody = transform.GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	public void Update()
	{
		Vector3 s = _bodyTransform.localScale;
		float dy = desireScale - s.y;
		py = py * elasticity + dy * strength;
		s.x -= py;
		s.y += py;
		s.z -= py;
		_bodyTransform.localScale = s;
	}
}
