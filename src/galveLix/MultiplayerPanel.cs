/*
 * Panel that switches between the login and lobby content through their close events. Start shows
 * only the login content and then subscribes, so closing the lobby brings back login and closing
 * login shows the lobby. Opening the panel sets the top bar title from the locale table, turns on
 * the debug console and stats, and reports the opening to analytics.
 */
namespace galveLix
{
	using branoren;
	
	using UnityEngine;
	using System;

	public class MultiplayerPanel : Panel
	{
		//--------------------------------------
		// Variables
		//--------------------------------------
		
		[SerializeField]
		Content _lobbyObject;
		
		[SerializeField]
		Content _loginObject;
		
		[SerializeField]
		Content _modeObject;

		//--------------------------------------
		// Methods
		//--------------------------------------
		
		public override void open()
		{
			base.open();

            ((galveLix.Showroom)Level.instance).showroomMenu.topBar.title = LocaleManager.getString("multiplayer_label");

			Console.visible = true;
			Console.trace("Multiplayer test");

			Stats.DEBUG = true;

		    AnalyticsDecorator.instance.multiplayerOpen();
		}

		public override void close()
		{
			base.close();
		}

        private void onLobbyClose()
        {
			_loginObject.gameObject.SetActive(true);
			_lobbyObject.gameObject.SetActive(false);
        }

        private void onLoginClose()
        {
			_loginObject.gameObject.SetActive(false);
			_lobbyObject.gameObject.SetActive(true);
        }

		private void Start()
		{
			_lobbyObject.gameObject.SetActive(false);
			_loginObject.gameObject.SetActive(true);
			_modeObject.gameObject.SetActive(false);

			// These subscriptions are made in Start, so a close raised before Start has run is not
			// handled.
			_lobbyObject.onCloseEvent += onLobbyClose;
			_loginObject.onCloseEvent += onLoginClose;
		}
	}
}
