using UnityEngine;
using System;
using UnityEngine.UI;
using galveLix;
using branoren;

/// <summary>
/// Shows one track as a list entry: a thumbnail, a medal for the best finish, and the name, prize
/// and lap count. It also shows a lock state and, when logged in, the avatar of a friend tied to
/// that track. SetTrack fills the view and wires the button. A click, if
/// ShowroomMenu.invalidateEvent allows it, raises OnSelectTrack with the track.
/// </summary>
public class TrackView : MonoBehaviour
{
	public Image thumbnail;
	public Image medal;
	public Text trackName;
	public Text prize;
	public Text laps;

	public GameObject avatar;
	public RawImage userAvatar;
	public Text userName;

	public Button button;

	public Track track;

	public event EventHandler<OnSelectTrackArgs> OnSelectTrack;

	public void SetTintColor(Color color)
	{
		thumbnail.color = color;
	}

	public void SetTrack(string season, Track track)
	{
		// Each call adds another PressButton listener; SetLock(true) removes one of them.
		button.onClick.AddListener(PressButton);
		this.track = track;
		// Looks for the thumbnail under the season folder, for example "season/thumb", and falls
		// back to "thumbnail_default" when that sprite is missing.
		Sprite thumb = Resources.Load<Sprite>(season + "/" + track.thumbnail_image);
		if(thumb == null)
			thumb = Resources.Load<Sprite>("thumbnail_default");
		thumbnail.sprite = thumb;
		trackName.text = LocaleManager.getString(track.name);
		prize.text = NumberFormatter.format(track.cashPrize);
		laps.text = track.lapsCount.ToString();

		Sprite medalTexture = Resources.Load<Sprite>("medal_empty");

		// Finish positions 1 to 3 pick medal_1 to medal_3; any other value keeps medal_empty.
		switch(track.finishPosition)
    {
      case 1:
        medalTexture = Resources.Load<Sprite>("medal_1");
        break;
      case 2:
        medalTexture = Resources.Load<Sprite>("medal_2");
        break;
      case 3:
        medalTexture = Resources.Load<Sprite>("medal_3");
        break;
    }

		// If the sprite failed to load, the medal keeps whatever sprite it already had.
		if(medalTexture != null)
			medal.sprite = medalTexture;

		if(track.isLocked == true)
			SetLock();
		UpdateSocialState();
	}

	public void SetLock(bool val = true)
	{
		// Child objects are found by name, so the prefab must contain Lock, Medal, PrizeVal and
		// LapsVal, or Find returns null.
		if(val == true)
		{
			button.onClick.RemoveListener(PressButton);
			transform.Find("Lock").gameObject.SetActive(true);
			transform.Find("Medal").gameObject.SetActive(false);
			transform.Find("PrizeVal").gameObject.SetActive(false);
			transform.Find("LapsVal").gameObject.SetActive(false);
		}
		else
		{
			button.onClick.AddListener(PressButton);
			transform.Find("Lock").gameObject.SetActive(false);
			transform.Find("Medal").gameObject.SetActive(true);
			transform.Find("PrizeVal").gameObject.SetActive(true);
			transform.Find("LapsVal").gameObject.SetActive(true);
		}
	}

	private void PressButton()
	{
		if(ShowroomMenu.invalidateEvent() == false) return;

		if(OnSelectTrack != null)
		{
			OnSelectTrack(this, new OnSelectTrackArgs(track));
		}
	}

	public void UpdateSocialState()
	{
		// The avatar is hidden first and shown only when login, the user lookup for this track's
		// progress and the friend lookup all succeed.
		avatar.SetActive(false);
		if(FBLogin.isLoggedIn)
		{
			int progress;
			// The returned track is not used; only the progress value set through the out
			// parameter feeds the user lookup.
			Track track = CompaingControl.Instance.GetTrackByName(this.track.name, out progress);
			UserProgressData userData = RequestService.instance.getUserDataByProgress(progress);
			if(userData != null)
			{
				SocialUserData friend = FBDataManager.instance.getUserByIdentifier(userData.id);
				if(friend != null)
				{
					avatar.SetActive(true);
					userAvatar.texture = friend.texture;
					userName.text = friend.firstName;
				}
			}
		}
	}
}
