/*
 * Extends ConfirmationPanel to show the charge button when charge is zero, or the retire button
 * when charge is above zero. The choice is made on open and checked again about once a second.
 */
using UnityEngine;

namespace galveLix
{
	public class RetireConfirmationPanel : ConfirmationPanel
	{
		[SerializeField]
		private Transform _chargeTransform;
		[SerializeField]
		private Transform _retireTransform;

		private Battery _battery;
		private float _delayTime;
		
		public override void open()
		{
			base.open();
			_chargeTransform.gameObject.SetActive(SettingManager.data.charge == 0);
			_retireTransform.gameObject.SetActive(SettingManager.data.charge > 0);
		}

		private void Awake()
		{
			_battery = _chargeTransform.Find("Icon").GetComponent<Battery>();
		}

		private void Update()
		{
			// Unscaled time keeps the recheck running even when the time scale is zero.
			_delayTime += Time.unscaledDeltaTime;

			if (_delayTime > 1.0f)
			{
				_chargeTransform.gameObject.SetActive(SettingManager.data.charge == 0);
				_retireTransform.gameObject.SetActive(SettingManager.data.charge > 0);
				// Resetting to zero instead of subtracting means a long frame does not trigger
				// back-to-back rechecks.
				_delayTime = 0.0f;
			}
		}
	}
}
