/*
 * Shows a title and message for the daily alert. Its OK button hides the panel and hands control
 * to the current level's DailyAlertMenu, which wipes saved progress and fades to the Garage.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class DailyAlertPanel : Panel
	{
		[SerializeField]
		private Text _title;
		[SerializeField]
		private Text _message;

		public void okButtonClick()
		{
			close();

			DailyAlertMenu dailyAlertMenu=(Level.instance as DailyAlert).menu;
			dailyAlertMenu.nextButtonClick();

			SoundPlayer.instance.play("ButtonClick");
		}

		#region Panel IMPLEMENT
		public override void close()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Left empty; the panel is shown only through open(title, message).
		/// </summary>
		public override void open()
		{
		}

		public void open(string title, string message)
		{
			gameObject.SetActive(true);

			_title.text=title;
			_message.text=message;
		}
		#endregion
	}
}
