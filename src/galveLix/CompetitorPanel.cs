/*
 * The invite button starts a mobile invite, records it in analytics and plays the click sound.
 */
using UnityEngine;

namespace galveLix
{
	public class CompetitorPanel : MonoBehaviour
	{
		public void inviteButtonClick()
		{
			FBRequest.mobileInvite();
			AnalyticsDecorator.instance.facebookInvite();
			SoundPlayer.instance.play("ButtonClick");
		}
	}
}
