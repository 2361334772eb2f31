using UnityEngine;

/// <summary>
/// Swipe scheme: the held finger's horizontal distance from the swipe zone's center becomes a turn
/// of up to 1.3 radians from the car's forward. A visualizer slides to mirror that offset and eases
/// back to center when the screen is released. y is always 1, so there is full gas and no brake.
/// </summary>
public class SwipeControl : Control {
    public RectTransform swipeZone;
    public RectTransform visualizer;

    private Vector3 _dirVector;

    private float _angle;

    private float _tempAngle;
    private Vector3 _touchPosition;
    private bool _isActive;
    /// <summary>
    /// -1 means no finger is held; InputUpdate sets and clears it.
    /// </summary>
    private int _touchNum;
    private Vector2 _visualiserPos;

    private float _delta;
	public override void Init() {
		base.Init();
		_dirVector = carTransform.forward;

		ShowControls(true);
        // Ratio of a 2048-wide reference to the screen width: a 1024-pixel screen gives 2.
        _delta = 2048f / Screen.width;
	}

	public override void InputUpdate() {
        if (_touchNum != -1)
        {    //Проверяем не отжало ли палец
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Ended && Input.touches[i].fingerId == _touchNum)
                {
                    _touchNum = -1;
                }
            }
        }

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (_touchNum == -1)
                { //Определяем вошли ли мы в зону руля
                    _touchPosition = Input.touches[i].position;
                    if (RectTransformUtility.RectangleContainsScreenPoint(swipeZone, _touchPosition))
                    {
                        _touchNum = Input.touches[i].fingerId;
                    }
                }
            }
        }
        else
        {
            _touchNum = -1;
        }
    }

	public override Vector3 OutputControl() {
		base.OutputControl();
		_dirVector = carTransform.forward;
		_tempAngle = Mathf.Abs(Vector3.Angle(carTransform.forward, _dirVector));
		_dirVector.y = 1;

		_angle = 0;

        // With no swipe finger the car keeps its current forward.
        if (_touchNum == -1)
        {
            _dirVector.x = carTransform.forward.x;
            _dirVector.z = carTransform.forward.z;
        }

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                _touchPosition = Input.touches[i].position;

                if (Input.touches[i].fingerId == _touchNum)
                {
                    //If we make a touch on the zone that makes cars turn
                    _touchPosition = Input.touches[i].position;
                    float realDelta = (_touchPosition.x - swipeZone.position.x);
                    // With zone sizeDelta.x 800 and _delta 2, the full-turn distance is 800 / 2 /
                    // 2 = 200 pixels. A touch 100 pixels right of center gives 0.5, and one 300
                    // pixels right is clamped to 1.
                    float relWidth = Mathf.Clamp(realDelta / (swipeZone.sizeDelta.x / _delta / 2), -1, 1);

                    // Target x is half the zone width times relWidth in local units, so 400 * 0.5
                    // = 200 for the case above.
                    _visualiserPos = new Vector2((swipeZone.sizeDelta.x / 2) * relWidth, visualizer.localPosition.y);
                    if (_tempAngle < 60)
                    {
                        _angle = relWidth * 1.3f; //Say a number because each mobile has it's own screen proportion
                    }

                    float sintheta = Mathf.Sin(_angle);
                    float costheta = Mathf.Cos(_angle);

                    float nx = _dirVector.x;
                    float nz = _dirVector.z;

                    _dirVector.x = costheta * nx + sintheta * nz;
                    _dirVector.z = costheta * nz - sintheta * nx;


                }
            }
            // If touches exist but none is the swipe finger, the last target is kept rather than
            // reset to center.
            visualizer.localPosition = Vector2.Lerp(visualizer.localPosition, _visualiserPos, Time.deltaTime * 8);
        }
        else
        {
            _visualiserPos = new Vector2(0, visualizer.localPosition.y);
            // A slower factor (3 versus 8) makes the return to center gentler than following the
            // finger.
            visualizer.localPosition = Vector2.Lerp(visualizer.localPosition, _visualiserPos, Time.deltaTime * 3);
        }
        return _dirVector;
	}

	public override void DrawGUI() {
	}

	public override void ShowControls(bool val){
		base.ShowControls(val);

        visualizer.gameObject.SetActive(val);
		swipeZone.gameObject.SetActive(val);
	}
}
