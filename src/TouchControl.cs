using UnityEngine;

public class TouchControl : Control {

	public RectTransform _left;
	public RectTransform _right;

	private Vector3 _dirVector;

	private float _angle;

	private float _tempAngle;
	private Vector3 _touchPosition;

	public override void Init() {
		base.Init();
		_dirVector = carTransform.forward;

		ShowControls(true);
	}

	public override void InputUpdate() { }

	public override Vector3 OutputControl() {
		base.OutputControl();
		_dirVector = carTransform.forward;
		_tempAngle = Mathf.Abs(Vector3.Angle(carTransform.forward, _dirVector));
		_dirVector.y = 1;

		_angle = 0;

		if (Input.touchCount > 0 && Input.touchCount < 3) {
			for (int i = 0; i < Input.touches.Length; i++) {
				_touchPosition = Input.touches[i].position;

				if (RectTransformUtility.RectangleContainsScreenPoint(_right, _touchPosition)) {
					//If we make a touch on the zone that makes cars turn
					if (_tempAngle < 60) {
						_angle = 1.5f; //Say a number because each mobile has it's own screen proportion
					}

					float sintheta = Mathf.Sin(_angle);
					float costheta = Mathf.Cos(_angle);

					float nx = _dirVector.x;
					float nz = _dirVector.z;

					_dirVector.x = costheta * nx + sintheta * nz;
					_dirVector.z = costheta * nz - sintheta * nx;
				}
				if (RectTransformUtility.RectangleContainsScreenPoint(_left, _touchPosition)) {
					//If we make a touch on the zone that makes cars turn
					if (_tempAngle < 60) {
						_angle = -1.5f; //Say a number because each mobile has it's own screen proportion
					}

					float sintheta = Mathf.Sin(_angle);
					float costheta = Mathf.Cos(_angle);

					float nx = _dirVector.x;
					float nz = _dirVector.z;

					_dirVector.x = costheta * nx + sintheta * nz;
					_dirVector.z = costheta * nz - sintheta * nx;
				}
			}
		}
		return _dirVector;
	}

	public override void DrawGUI() {
	}

	public override void ShowControls(bool val) {
		base.ShowControls(val);
		_left.gameObject.SetActive(val);
		_right.gameObject.SetActive(val);
	}
}
