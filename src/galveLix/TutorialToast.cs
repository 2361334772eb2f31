/*
 * Shows a localized hint after a delay and hides it again after showTime seconds. A showTime of
 * zero or less keeps it up until hide is called. Each show cancels any pending show or hide first,
 * so only the latest request takes effect.
 */
using UnityEngine;
using UnityEngine.UI;
using LocaleManager = branoren.LocaleManager;

namespace galveLix
{
    public class TutorialToast : MonoBehaviour
    {
		private Text _labelText;

		private float _delayTime;
		/// <summary>
		/// The label Text is looked up on first use instead of in Awake.
		/// </summary>
		private float _showTime = -1.0f;

		public bool isVisible
		{
			get { return gameObject.activeSelf; }
		}

		public void show(string label, float delayTime, float showTime = 5.0f)
		{
			if (_labelText == null)
			{
				_labelText = transform.Find("Label").GetComponent<Text>();
			}

			// The localized text is wrapped in a rich-text white colour tag.
			_labelText.text = "<color=#FFFFFF>" + LocaleManager.getString(label) + "</color>";

			resetState();
			Invoke("showInvoke", delayTime);

			// Both timers count from the same call, so the hide lands showTime seconds after the
			// show.
			if (showTime > 0.0f)
			{
				Invoke("hideInvoke", delayTime + showTime);
			}
		}

		private void showInvoke()
		{
			gameObject.SetActive(true);
		}

		private void resetState()
		{
			if (IsInvoking("showInvoke"))
			{
				CancelInvoke("showInvoke");
			}

			if (IsInvoking("hideInvoke"))
			{
				CancelInvoke("hideInvoke");
			}
		}

		public void hide()
		{
			Console.trace("NotificationBar::hide()");
			// Cancels any pending show as well, so a delayed show cannot bring the toast back
			// after it has been hidden.
			resetState();
			gameObject.SetActive(false);
		}

		private void hideInvoke()
		{
			hide();
		}
    }
}
