/*
 * Steering-wheel scheme. InputUpdate holds on to the finger that first lands on the wheel.
 * OutputControl turns that finger's position relative to the wheel center into a world direction,
 * rotated by the camera's yaw, and spins the wheel image to match. Init aligns the wheel with the
 * car's heading as seen from the camera.
 */
using UnityEngine;

public class RuderControl : Control {

    public RectTransform _rudder;
    public RectTransform _gas;
	public RectTransform _nitro;

	/// <summary>
	/// -1 means no finger is holding the wheel.
	/// </summary>
	private int _rudderTouchNum = -1;

	private float _rotatePower;

	private float _gasPower;

	private Vector3 _lastRudderTouchPosition;

	private Matrix4x4 _matrixBackup;
	private float _angle;
	private float _angle360;
	private Vector3 _offset;

	private Vector3 _mousePosition;
	private Vector2 _touchPosition;
	private Vector3 _cPos;
	private Vector3 _relativePosition;
	private Vector3 _dirMoveVector;


	private Rect nitroRect;
	private Color32 _defGUIColor;
	private Color _fullNitroColor;
	private Color _regenerationNitroColor;
	private bool inRud;

	public override void Init() {
		base.Init();

		_offset = carTransform.forward;
		// Rotating by negative camera yaw gives the heading in screen terms, and the Angle360
		// result against +z sets the starting wheel angle.
		_offset = Quaternion.Euler(0, -CameraControl.instance.angles.y, 0) * _offset;
		_angle360 = VectorsUtils.Angle360(_offset, new Vector3(0, 0, 1), Vector3.up);
		_rudder.rotation = Quaternion.Euler(new Vector3(0, 0, -_angle360));

		ShowControls(true);
	}
	public override void InputUpdate() {
		if (_rudderTouchNum != -1) {    //Проверяем не отжало ли палец
			for (int i = 0; i < Input.touches.Length; i++) {
				if (Input.touches[i].phase == TouchPhase.Ended && Input.touches[i].fingerId == _rudderTouchNum) {
					_rudderTouchNum = -1;
				}
			}
		}

		// A new finger is captured only while none holds the wheel. With no touches at all the
		// hold is dropped, which also covers a missed Ended phase.
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touches.Length; i++) {
				if (_rudderTouchNum == -1) { //Определяем вошли ли мы в зону руля
					_touchPosition = Input.touches[i].position;
					if (RectTransformUtility.RectangleContainsScreenPoint(_rudder, _touchPosition)) {
						_rudderTouchNum = Input.touches[i].fingerId;
					}
				}
			}
		} else {
			_rudderTouchNum = -1;
		}
	}

	public override Vector3 OutputControl() {
		base.OutputControl();

		// Gas is 1 under autoGas; otherwise it comes from W or, in the loop below, from a touch on
		// _gas.
		if (!autoGas) {
			_gasPower = 0;
			if (Input.GetKey("w")){
				_gasPower = 1;
			}
		} else {
			_gasPower = 1;
		}

		// Without a wheel finger the direction follows the car's current forward, so it keeps its
		// course.
		if (_rudderTouchNum == -1) {
			_dirMoveVector.x = carTransform.forward.x;
			_dirMoveVector.z = carTransform.forward.z;

		}
        inRud = false;
		if (Input.touchCount > 0)
			for (int i = 0; i < Input.touches.Length; i++) {
				_touchPosition = Input.touches[i].position;
				if (Input.touches[i].fingerId == _rudderTouchNum) { //Touch on rudder
                    inRud = true;
					_lastRudderTouchPosition = new Vector3(Input.touches[i].position.x, 0, Input.touches[i].position.y);
					// Screen x and y map onto x and z, with offset running from the touch to the
					// wheel center. A touch straight above center gives negative z, so -offset*10
					// points screen-up, and after the camera-yaw turn the car heads away from the
					// camera.
					_offset = new Vector3(_rudder.position.x, 0, _rudder.position.y) - _lastRudderTouchPosition;
					_angle360 = VectorsUtils.Angle360(_offset, -new Vector3(0, 0, 1), Vector3.up);
					_offset = Quaternion.Euler(0, CameraControl.instance.angles.y, 0) * _offset;

					_cPos = carTransform.position - _offset * 10;
					_relativePosition = carTransform.InverseTransformPoint(_cPos);

					_dirMoveVector = (_cPos - carTransform.position).normalized;
				} else {
					// Fingers off the wheel matter only for manual gas; everything else is
					// skipped.
					if (!autoGas && RectTransformUtility.RectangleContainsScreenPoint(_gas, _touchPosition)) { // Let's check if touch fall's into  nitro interface zone
						_gasPower = 1;
					} else {
						continue;
					}
				}
			}

		// Applied every frame, so the image keeps its last angle after the finger lifts.
		_rudder.rotation = Quaternion.Euler(new Vector3(0, 0, -_angle360));

		return new Vector3(_dirMoveVector.x, _gasPower, _dirMoveVector.z);
	}

	public override void DrawGUI() {
		_rudder.rotation = Quaternion.Euler(new Vector3(0, 0, -_angle360));
	}

	public override void ShowControls(bool val) {
		base.ShowControls(val);

		_rudder.gameObject.SetActive(val);
		_gas.gameObject.SetActive(val);
		// The nitro rect stays hidden even when the controls are shown.
		_nitro.gameObject.SetActive(false);
	}
}
