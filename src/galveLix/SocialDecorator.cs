/*
 * Signs the player in to the platform's social service (Game Center / Google Play Games through
 * UnityEngine.Social), reports achievements and the cups score, and opens the platform's
 * achievements and leaderboard screens. Callers name achievements either by a symbolic key
 * ("ACHIEVEMENT_ID_TRACTOR") or by a GPGSConstants id; keys are mapped to ids, ids pass as they are.
 * While the application is paused (sign-in screens pause it), a sign-in result is held back and
 * handed to its callback once the game runs again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace galveLix
{
	public class SocialDecorator
	{
		private static SocialDecorator _instance = null;

		private readonly Dictionary<string, string> _ids = new Dictionary<string, string>()
		{
			{ "ACHIEVEMENT_ID_TRACTOR", GPGSConstants.achievement_farmer },
			{ "ACHIEVEMENT_ID_CART", GPGSConstants.achievement_jockey },
			{ "ACHIEVEMENT_ID_WINTER_VEHICLE", GPGSConstants.achievement_fast_skis },
			{ "ACHIEVEMENT_ID_POLICE", GPGSConstants.achievement_good_cop },
			{ "ACHIEVEMENT_ID_VEHICLE_BOUGHT", GPGSConstants.achievement_collector },
			{ "ACHIEVEMENT_ID_SECOND_VEHICLE", GPGSConstants.achievement_middle_class },
			{ "ACHIEVEMENT_ID_NEW_TRACK", GPGSConstants.achievement_professional_racer },
			{ "ACHIEVEMENT_ID_FIRST_PLACE", GPGSConstants.achievement_gold_trophy_cabinet },
			{ "LEADERBOARD_ID_CUPS", GPGSConstants.leaderboard_medal_table }
		};

		private bool _pause = false;

		/// <summary>
		/// A sign-in result that arrived while paused, with its callback.
		/// </summary>
		private Action _pendingResult = null;

		private SocialDecorator()
		{
		}

		public static SocialDecorator instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SocialDecorator();
				}
				return _instance;
			}
		}

		public bool isAuthenticated
		{
			get { return Social.localUser.authenticated; }
		}

		public bool pause
		{
			set
			{
				_pause = value;
				if (!_pause && _pendingResult != null)
				{
					Action result = _pendingResult;
					_pendingResult = null;
					result();
				}
			}
		}

		/// <summary>
		/// userInitiated is true when the player pressed a button for it, false for the automatic
		/// sign-in at the start of a session.
		/// </summary>
		public void authenticate(Action<bool> onComplete, bool userInitiated)
		{
			Console.trace("SocialDecorator::authenticate(): userInitiated = " + userInitiated);
			Social.localUser.Authenticate(success =>
			{
				Console.trace("SocialDecorator::authenticate(): success = " + success);
				if (onComplete == null) return;

				if (_pause)
				{
					_pendingResult = () => onComplete(success);
				}
				else
				{
					onComplete(success);
				}
			});
		}

		public void reportProgress(string achievement)
		{
			string id = getId(achievement);
			Social.ReportProgress(id, 100.0, success => Console.trace("SocialDecorator::reportProgress(" + id + "): " + success));
		}

		public void reportScore(string leaderboard, int score)
		{
			string id = getId(leaderboard);
			Social.ReportScore(score, id, success => Console.trace("SocialDecorator::reportScore(" + id + ", " + score + "): " + success));
		}

		public void showAchievements()
		{
			Social.ShowAchievementsUI();
		}

		public void showLeaderboard()
		{
			Social.ShowLeaderboardUI();
		}

		private string getId(string key)
		{
			string id;
			return _ids.TryGetValue(key, out id) ? id : key;
		}
	}
}
