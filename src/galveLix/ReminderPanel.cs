/*
 * A yes/no reminder panel whose text is re-read from the locale table every time it opens. Both
 * buttons only close it and play a click.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class ReminderPanel : Panel
	{
		public void yesButtonClick()
		{
			close();

			SoundPlayer.instance.play("ButtonClick");
		}

		public void noButtonClick()
		{
			close();

			SoundPlayer.instance.play("ButtonClick");
		}

		#region Panel IMPLEMENT
		public override void open()
		{
			base.open();
			applyLocale();
		}

		public override void applyLocale()
		{
			Transform content=transform.Find("Content");
			content.Find("Text").GetComponent<Text>().text=LocaleManager.getString("reminder_text", true);
		}
		#endregion
	}
}
