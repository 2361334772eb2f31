/*
 * Facebook sign-in for the game. init starts the SDK once (the garage does it on load); a login
 * asks for the public profile and the friend list, then loads the player's profile and picture and
 * the friends, whose progress comes from the score backend (FBGraph, FBDataManager). The callback
 * runs when the login has ended, whether it succeeded, was cancelled or failed.
 */
using System;

using Facebook.Unity;

namespace galveLix
{
	public static class FBLogin
	{
		private static readonly string[] readPermissions = { "public_profile", "user_friends" };

		public static bool isInitialized
		{
			get { return FB.IsInitialized; }
		}

		public static bool isLoggedIn
		{
			get { return FB.IsLoggedIn; }
		}

		public static void init(Action onComplete)
		{
			FB.Init(delegate
			{
				Console.trace("FBLogin::init(): initialized " + FB.IsInitialized);
				FB.ActivateApp();
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}

		public static void PromptForLogin(Action onComplete)
		{
			if (!FB.IsInitialized)
			{
				init(delegate { PromptForLogin(onComplete); });
				return;
			}
			FB.LogInWithReadPermissions(readPermissions, delegate(ILoginResult result)
			{
				if (result.Error != null)
				{
					Console.error("FBLogin::PromptForLogin(): " + result.Error);
				}
				else if (result.Cancelled)
				{
					Console.trace("FBLogin::PromptForLogin(): login cancelled");
				}
				else
				{
					Console.trace("FBLogin::PromptForLogin(): logged in as " + AccessToken.CurrentAccessToken.UserId);
					// A fresh friend list: FBGraph appends to a cached one.
					FBDataManager.friendList = null;
					FBGraph.GetPlayerInfo();
					FBGraph.GetFriends();
				}
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}

		public static void logOut()
		{
			FB.LogOut();
			FBDataManager.instance.user = null;
			FBDataManager.instance.userTexture = null;
			FBDataManager.friendList = null;
			Console.trace("FBLogin::logOut()");
		}
	}
}
