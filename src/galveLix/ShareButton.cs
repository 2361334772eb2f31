/*
 * On start, shows the Android or the iOS icon child to match the running platform. In the editor
 * or on any other platform, both icons stay hidden.
 */
using UnityEngine;

namespace galveLix
{
    public class ShareButton : MonoBehaviour
    {
		public void Start()
		{
			var androidIcon = transform.Find("AndroidIcon");
			var iosIcon = transform.Find("IOSIcon");

			androidIcon.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
			iosIcon.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		}
    }
}
