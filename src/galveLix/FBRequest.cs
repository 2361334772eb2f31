/*
 * Invites the player's Facebook friends to the game with an app request.
 */
using Facebook.Unity;

namespace galveLix
{
	public static class FBRequest
	{
		public static void mobileInvite()
		{
			// Sends with no recipients, filters, exclusions or maximum; "invite" is the data
			// string and "Invite friends" the title. The result goes to inviteCallback.
			FB.AppRequest("Come and race with me!", null, null, null, null, "invite", "Invite friends", inviteCallback);
		}

		/// <summary>
		/// Only logs the outcome, checked in order: the error, then a cancel, else the request id
		/// and recipients.
		/// </summary>
		private static void inviteCallback(IAppRequestResult result)
		{
			if (result.Error != null)
			{
				Console.error("FBRequest::mobileInvite(): " + result.Error);
			}
			else if (result.Cancelled)
			{
				Console.trace("FBRequest::mobileInvite(): cancelled");
			}
			else
			{
				Console.trace("FBRequest::mobileInvite(): request " + result.RequestID + " sent to " + string.Join(", ", result.To));
			}
		}
	}
}
