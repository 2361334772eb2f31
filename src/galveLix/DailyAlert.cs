/*
 * Drives the daily alert scene on top of Level. Its child "DailyAlertMenu" holds the alert panel,
 * which Start opens with the localized title and message; the panel's OK has the menu wipe the
 * saved progress and settings and go to the Garage.
 */
using branoren;

namespace galveLix
{
	public class DailyAlert : Level
	{
		private DailyAlertMenu _menu;

		public DailyAlertMenu menu
		{
			get
			{
				if (_menu == null)
				{
					_menu = transform.Find("DailyAlertMenu").GetComponent<DailyAlertMenu>();
				}
				return _menu;
			}
		}

		public override void Start()
		{
			base.Start();
			menu.dailyAlertPanel.open(LocaleManager.getString("daily_alert_title"), LocaleManager.getString("daily_alert_message"));
		}
	}
}
