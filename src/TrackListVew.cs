/*
 * Shows the tracks of one campaign cup as a scrolling list. Prev and next buttons cycle through
 * the cups, with a leaderboard page (curCup -1) between the last cup and the first. SetCup
 * destroys the old items and creates a TrackView for each track. When the player is not logged in,
 * it also creates one facebookViewPrefab entry. If the shown cup is the one in progress, SetCup
 * then highlights, unlocks and scrolls to the saved track. Picking an unlocked track stores it and
 * its cup in ShareData, fades the screen, and loads the track's scene when the fade completes.
 */
using UnityEngine;
using galveLix;
using branoren;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrackListVew : galveLix.Panel {
 // обьект який відображається в списку
	public GameObject trackViewPrefab;
	public GameObject facebookViewPrefab;
	// область прокрутки
	public Transform tracksViewContent;
    public Transform leaderBoardPanel;
	//кнопка виклику предідущого кубка
	public Button prevButton;
	//кнопка виклику наступного кубка
	public Button nextButton;
	//номер поточного кубка
	private int curCup;
    public Text trackName;
	// ссилка на скрол елемент
	private ScrollRect scrollRect;
	

	//list tracks from current cup
	private List<Transform> _tracksList = new List<Transform>();
	private List<TrackView> _trackViewsList = new List<TrackView>();
	public List<TrackView> TrackViews{get{return _trackViewsList;}}

	private void OnEnable(){
		
	}

	private void Start(){
		prevButton.onClick.AddListener(() => PrevCup());
		nextButton.onClick.AddListener(() => NextCup());

		//set last track or cup if game was not complited
		if(!CompaingControl.Instance.IsAllCupsWon()){
			curCup = GameSaver.GameSave.progressCup; 
		}else{
			curCup = 0;
		}
	} 

	public void SetCup(int val){
		curCup = val;
		leaderBoardPanel.gameObject.SetActive(false);
		tracksViewContent.gameObject.SetActive(true);
		ClearTrackList();
		Cup curCupInfo  = CompaingControl.Instance.GetCupByNum(GameSaver.GameSave.progressCompaing, val);
	
		//show current cup
        trackName.text = branoren.LocaleManager.getString(curCupInfo.name);

		GameObject newObj=null;
		for(int i=0; i< curCupInfo.tracks.Length; i++){
			//show facebookLogin button
			if(!FBLogin.isLoggedIn ){
				// In the cup in progress, the extra entry goes just before the track at
				// progressTrack. In any other cup it goes first. Either way, _tracksList holds one
				// more item than _trackViewsList.
				if(CompaingControl.Instance.GetCupByNum(GameSaver.GameSave.progressCompaing, GameSaver.GameSave.progressCup) == curCupInfo 
					&& !CompaingControl.Instance.IsAllCupsWon()){
					if(GameSaver.GameSave.progressTrack == i){// next track close and show facebook at pos = vurrentTrack
						newObj = Instantiate(facebookViewPrefab)as GameObject;
						newObj.transform.SetParent(tracksViewContent);
						newObj.transform.localScale = Vector3.one;
						_tracksList.Add(newObj.transform);
					}
				}else if(i==0){
					newObj = Instantiate(facebookViewPrefab)as GameObject;
					newObj.transform.SetParent(tracksViewContent);
					newObj.transform.localScale = Vector3.one;
					_tracksList.Add(newObj.transform);
				}
			}

			//creat all track views
			Track curTrack = curCupInfo.tracks[i];
			newObj = Instantiate(trackViewPrefab)as GameObject;
			
			newObj.transform.SetParent(tracksViewContent);
			newObj.transform.localScale = Vector3.one;
			
			TrackView curTrackView = newObj.GetComponent<TrackView>();
			curTrackView.SetTrack("Cups/"+ curCupInfo.name , curTrack);
			curTrackView.SetTintColor(curCupInfo.tintColor);
			curTrackView.OnSelectTrack += OnSelectTrackHandler;
			
			_tracksList.Add(newObj.transform);
			_trackViewsList.Add(curTrackView);
		}

		// The ScrollRect is looked up lazily on first use and then cached.
		if(scrollRect == null)
			scrollRect = GetComponentInChildren<ScrollRect>();
		// 1 is the top of a vertical scroll, so each newly built list starts at its first item.
		scrollRect.verticalNormalizedPosition = 1;

		// The progress highlight and unlock apply only to the cup in progress, and never once
		// every cup is won.
		if(CompaingControl.Instance.GetCupByNum(GameSaver.GameSave.progressCompaing,GameSaver.GameSave.progressCup) == curCupInfo && !CompaingControl.Instance.IsAllCupsWon()){
			HighlightTrack(GameSaver.GameSave.progressTrack);
			SetActiveTrack(GameSaver.GameSave.progressTrack);
		}
	}

	private void OnSelectTrackHandler (object sender, OnSelectTrackArgs e) {
		if (!e.track.isLocked) {
			// The listener is added before fadeIn starts, so the fade's complete event reaches
			// onScreenFadeStartComplete. The handler then removes itself.
			ScreenOverlay.instance.addEventListener("complete", onScreenFadeStartComplete);
			ScreenOverlay.instance.fadeIn(0.35f, 0, true);

			ShareData.loadedTrack = e.track;
			// The cup is looked up from curCup, so it matches the cup currently on screen.
			ShareData.curSeason = CompaingControl.Instance.GetCupByNum(GameSaver.GameSave.progressCompaing, curCup);
			Debug.Log("ShareData.loadedTrack = " + e.track.name);
			SoundPlayer.instance.play ("ButtonClick");
            AnalyticsDecorator.instance.completeShowroom();
		} else {
			SoundPlayer.instance.play ("ButtonClickDisabled");
		}
	}

	private void OpenTrackToPlay(){
		
	}

	
	private void onScreenFadeStartComplete(CustomEvent customEvent) {
		ScreenOverlay.instance.removeEventListener("complete", onScreenFadeStartComplete);
		Loader.loadScene(ShareData.loadedTrack.scene_name);
	}

	private void PrevCup(){
		// Nothing happens when ShowroomMenu.invalidateEvent returns false.
		if (!ShowroomMenu.invalidateEvent()) {
			return;
		}
		SoundPlayer.instance.play ("ButtonClick");
		// With three cups, pressing back steps 2, 1, 0, then the leaderboard (-1), then wraps to
		// 2.
		if(curCup == -1){
			curCup = CompaingControl.Instance.GetCompaingByNum(GameSaver.GameSave.progressCompaing).cups.Length-1;
			SetCup(curCup);
		}
		else if(curCup == 0){
			curCup = -1;
			leaderBoardPanel.gameObject.SetActive(true);
			tracksViewContent.gameObject.SetActive(false);
            trackName.text = branoren.LocaleManager.getString("leaderboards");
		}else{
			curCup--;
			SetCup(curCup);
		}
	}

	private void NextCup(){
		if (!ShowroomMenu.invalidateEvent()) {
			return;
		}
		SoundPlayer.instance.play ("ButtonClick");
		if(curCup == -1){
			curCup = 0;
			SetCup(curCup);
		}
		else if(curCup == (CompaingControl.Instance.GetCompaingByNum(GameSaver.GameSave.progressCompaing).cups.Length-1)){
			//go to leaderBoard
			curCup = -1;
			leaderBoardPanel.gameObject.SetActive(true);
			tracksViewContent.gameObject.SetActive(false);
            trackName.text = branoren.LocaleManager.getString("leaderboards");
		}else{
			curCup++;
			SetCup(curCup);
		}
	}

	//set new active track and show it at start list
	public void SetActiveTrack(int trackNum){
		
		if(scrollRect == null)
			scrollRect = GetComponentInChildren<ScrollRect>();

		//get info about current track
		TrackView activeTrackView = null;

		// The layout is rebuilt so the newly created items are sized before the scroll position is
		// set.
		LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)tracksViewContent);

		// This skips past the extra entry inserted at or before this track when the player is not
		// logged in.
		if(!FBLogin.isLoggedIn)
			trackNum +=1;

		// The list scrolls only when progressTrack is above 2. The position is 1 - trackNum /
		// (count - 1): for 9 items and trackNum 4, that is 1 - 4/8 = 0.5.
		if(GameSaver.GameSave.progressTrack > 2)
			scrollRect.verticalNormalizedPosition = 1 - 1f/(_tracksList.Count-1)*(trackNum); 

		//unlock next track
		activeTrackView = _tracksList[trackNum].GetComponent<TrackView>();
		activeTrackView.SetLock(false);
		activeTrackView.track.isLocked = false;
		
		GameSaver.SaveTrack(_tracksList[trackNum].GetComponent<TrackView>().track);
	}

	public void HighlightTrack(int trackNum){
		if(!FBLogin.isLoggedIn)
			trackNum+=1;
		// Uses the same offset as SetActiveTrack, then sets that item's ElementAccentuator delay
		// to zero.
		_tracksList[trackNum].transform.GetComponent<ElementAccentuator>().delay = 0f;
	}

	private void ClearTrackList(){
		// Both the track items and the extra entry are destroyed, and both lists are emptied so
		// indices start fresh.
		foreach(Transform t in _tracksList){
			Destroy(t.gameObject);
		}
		_tracksList.Clear();
		_trackViewsList.Clear();
	}
	
}
