/*
 * Desktop scheme: returns the car's forward x and z, turned by A or D, with the throttle in y.
 */
using UnityEngine;

public class KeyboardControl : Control {

	private Vector3 _dirVector;

	private float _angle;

	private float _tempAngle;

	public override void Init() {
		base.Init();
		_dirVector = carTransform.forward;
	}

	public override Vector3 OutputControl() {
		base.OutputControl();
		_dirVector = carTransform.forward;
		// _dirVector was just set to forward, so this angle is 0 and the 60-degree checks below
		// pass.
		_tempAngle = Mathf.Abs(Vector3.Angle(carTransform.forward, _dirVector));
		// Throttle defaults to 1, so the car drives without W; S sets -1.
		_dirVector.y = 1;

		_angle = 0;

		if (Input.GetKey("w")) {
			_dirVector.y = 1;
		}
		if (Input.GetKey("s")) {
			_dirVector.y = -1;
		}
		// Turns x and z by 1.5 radians, about 86 degrees. Holding both D and A turns +1.5 and then
		// -1.5, back to straight.
		if (Input.GetKey("d")) {
			if (_tempAngle < 60) {
				_angle = 1.5f;
			}
			float sintheta = Mathf.Sin(_angle);
			float costheta = Mathf.Cos(_angle);

			float nx = _dirVector.x;
			float nz = _dirVector.z;

			_dirVector.x = costheta * nx + sintheta * nz;
			_dirVector.z = costheta * nz - sintheta * nx;
		}
		if (Input.GetKey("a")) {
			if (_tempAngle < 60) {
				_angle = -1.5f;
			}
			float sintheta = Mathf.Sin(_angle);
			float costheta = Mathf.Cos(_angle);

			float nx = _dirVector.x;
			float nz = _dirVector.z;

			_dirVector.x = costheta * nx + sintheta * nz;
			_dirVector.z = costheta * nz - sintheta * nx;
		}

		return _dirVector;
	}

	public override void DrawGUI() {
	}

	public override void ShowControls(bool val) {
		base.ShowControls(val);
		Console.trace("Keyboard ShowControls " + val);
	}
}
