/*
 * Schedules the reminders the game leaves when it goes to the background and cancels them when it
 * comes back, through the engine's local notifications (UnityEngine.iOS).
 */
using System;

using UnityEngine.iOS;

namespace galveLix
{
	public class LocalNotificationDecorator
	{
		private static LocalNotificationDecorator _instance = null;

		private LocalNotificationDecorator()
		{
		}

		public static LocalNotificationDecorator instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LocalNotificationDecorator();
				}
				return _instance;
			}
		}

		public void scheduleNotification(string title, string text, DateTime fireDate)
		{
			LocalNotification notification = new LocalNotification();
			notification.alertTitle = title;
			notification.alertBody = text;
			notification.fireDate = fireDate;
			NotificationServices.ScheduleLocalNotification(notification);
		}

		public void cancelNotifications()
		{
			NotificationServices.CancelAllLocalNotifications();
		}
	}
}
