/*
 * Write-only properties push an avatar texture, a name and a position number into the linked UI
 * widgets of one competitor row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class CompetitorItemRenderer : MonoBehaviour
	{
		public RawImage avatarRawImage;
		public Text userNameText;
		public Text userPositionText;

		public Texture avatar
		{
			set { avatarRawImage.texture = value; }
		}

		public string userName
		{
			set { userNameText.text = value; }
		}

		public int index
		{
			// The index is shown exactly as passed, with no offset.
			set { userPositionText.text = "" + value; }
		}
	}
}
