/*
 * Shows a short race message (best lap, wrong way) in its Label child. show sets the text, tints it
 * by type (white for Normal, red for Alert), shows the toast and hides it again after a few
 * seconds unless it is shown again first; hide takes it away at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class NotificationToast : MonoBehaviour
	{
		public enum Type
		{
			Normal,
			Alert
		}

		private const float showTime = 2.5f;

		private Text _labelText;

		public void show(string text, Type type)
		{
			if (_labelText == null)
			{
				_labelText = transform.Find("Label").GetComponent<Text>();
			}

			_labelText.text = text;
			_labelText.color = type == Type.Alert ? Color.red : Color.white;

			CancelInvoke("hide");
			gameObject.SetActive(true);
			Invoke("hide", showTime);
		}

		public void hide()
		{
			CancelInvoke("hide");
			gameObject.SetActive(false);
		}
	}
}
