/*
 * Asks the player to confirm leaving the race. open shows the panel; each of its two buttons
 * closes it and reports the choice through onCloseEvent: ACCEPT keeps racing, DECLINE leaves.
 * Nothing here waits on scaled time, so it works while the race is paused.
 */
using System;

using UnityEngine;

namespace galveLix
{
	public class ConfirmationPanel : MonoBehaviour
	{
		public enum ActionType
		{
			ACCEPT,
			DECLINE
		}

		public Action<ActionType> onCloseEvent;

		public bool isOpened
		{
			get { return gameObject.activeSelf; }
		}

		public virtual void open()
		{
			gameObject.SetActive(true);
		}

		public void acceptButtonClick()
		{
			close(ActionType.ACCEPT);
		}

		public void declineButtonClick()
		{
			close(ActionType.DECLINE);
		}

		private void close(ActionType actionType)
		{
			gameObject.SetActive(false);
			SoundPlayer.instance.play("ButtonClick");

			if (onCloseEvent != null)
			{
				onCloseEvent(actionType);
			}
		}
	}
}
