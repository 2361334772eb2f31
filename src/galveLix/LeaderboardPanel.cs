/*
 * Builds a Facebook friends leaderboard from fixed winner slots and a scrolling list of further
 * competitors. OnEnable shows either the connect panel or the competitor panel by login state,
 * then rebuilds everything through updateSocialState. That method clears the old entries and
 * copies the friends' progress from the request service. It adds the local player's entry,
 * computed from the saved campaign position, and sorts all entries by cups in descending order. It
 * then fills the winner slots from the top entries and clones one row for each entry from the
 * fourth onward.
 */
namespace galveLix
{   
    using branoren;

    using UnityEngine;
    using System;
    using System.Collections.Generic;
        
    public class LeaderboardPanel : MonoBehaviour
    {
        //--------------------------------------
        // SerializeFields
        //--------------------------------------

        public Texture defaultAvatar;

        //--------------------------------------
        // Variables
        //--------------------------------------

        private Transform _connectPanelTransform;
        private Transform _competitorPanelTransform;
        private Transform _competitorContentTransform;
        private Transform _winnerPanelTransform;
        private CompetitorItemRenderer[] _winnerItemRenderers;
        private Transform _inviteItemRenderer;
        private Transform _itemRendererPrefab;

        //--------------------------------------
        // Methods
        //--------------------------------------

        public void connectButtonClick()
        {
            // No completion callback is passed, so the leaderboard is not rebuilt when login
            // finishes; it refreshes on the next OnEnable.
            FBLogin.PromptForLogin(null);

            AnalyticsDecorator.instance.facebookLogin();
            SoundPlayer.instance.play("ButtonClick");
        }

        public void updateSocialState()
        {
            clearWinners();
            clearCompetitors();

            if (FBLogin.isLoggedIn)
            {
                // Copying into a new list leaves the service's own list unchanged when the local
                // player is appended and the list is sorted.
                List<UserProgressData> userList = new List<UserProgressData>(RequestService.instance.userProgress);

                Console.warning("FBDataManager.instance: " + FBDataManager.instance.userIdentifier);
                Console.warning("userList.Count = " + userList.Count);

                int progress = 0;
                int gold = 0;
                int silver = 0;
                int copper = 0;

                // The saved campaign, cup and track numbers locate the player's current track. Its
                // name is then used to look up the progress value and the counts of gold, silver
                // and copper cups won.
                Track currentTrack = CompaingControl.Instance.GetTrackByNum(GameSaver.GameSave.progressCompaing, GameSaver.GameSave.progressCup, GameSaver.GameSave.progressTrack);
                // Progress calculate
                currentTrack = CompaingControl.Instance.GetTrackByName(currentTrack.name, out progress);

                // Win Cups calculate
                CompaingControl.Instance.GetWinCups(currentTrack.name, out gold, out silver, out copper);

                // The local player's entry joins the friends' entries before sorting, so the
                // player is ranked among them; how cups is totalled lives in UserProgressData.
                UserProgressData userProgressData = new UserProgressData(FBDataManager.instance.userIdentifier, progress, gold, silver, copper);
                userList.Add(userProgressData);

                // Higher cups come first, so cups of 5, 9 and 7 sort to 9, 7, 5. Ties compare as
                // 0, and List.Sort is not stable, so tied entries can come out in any order.
                userList.Sort(
                    delegate(UserProgressData x, UserProgressData y)
                    {
                        if (x.cups > y.cups)
                            return -1;
                        else if (x.cups < y.cups)
                            return 1;
                        else
                            return 0;
                    }
                );

                Console.warning("player progress: " + progress + "    gold: " + gold + " silver: " + silver + " copper: " + copper);

                // Update winners
                if (userList.Count > 0)
                {
                    // The list holds at least the local player here, so the winner slots are
                    // filled whenever the player is logged in.
                    updateWinners(userList);
                }

                // Update competitors
                if (userList.Count > 3)
                {
                    // Rows start at the fourth entry, so three or fewer entries create none. With
                    // five entries, the fourth and fifth become rows.
                    updateCompetitors(userList);
                }
            }
        }

        private void updateWinners(List<UserProgressData> userList)
        {
            // Slots beyond the list's length keep the default avatar and the empty name that
            // clearWinners set.
            for (int i = 0; i < _winnerItemRenderers.Length; i++ )
            {
                if (userList.Count > i)
                {
                    UserProgressData userData = userList[i];

                    Console.trace("user.id = " + userData.id + ", proggress = " + userData.progress + ", cups = " + userData.cups);

                    // The local player's entry is matched by identifier and uses the signed-in
                    // user's own texture and first name. Other entries are looked up among
                    // friends, and an unknown identifier leaves the slot blank.
                    if (FBDataManager.instance.userIdentifier == userData.id)
                    {
                        SocialUserData user = FBDataManager.instance.user;
                        if (user != null)
                        {
                            CompetitorItemRenderer itemRenderer = _winnerItemRenderers[i];
                            itemRenderer.avatar = FBDataManager.instance.userTexture;
                            itemRenderer.userName = FBDataManager.instance.user.firstName;
                        }
                    }
                    else
                    {
                        SocialUserData user = FBDataManager.instance.getUserByIdentifier(userData.id);
                        if (user != null)
                        {
                            CompetitorItemRenderer itemRenderer = _winnerItemRenderers[i];
                            itemRenderer.avatar = user.texture;
                            itemRenderer.userName = user.firstName;
                        }
                    }
                }
            }
        }

        private void updateCompetitors(List<UserProgressData> userList)
        {
            Console.warning("updateCompetitors(): " + userList.Count);

            // A row is created for every entry from index 3 on, but its avatar, name and index are
            // set only when user data is found.
            for (int i = 3; i < userList.Count; i++)
            {
                GameObject go = Instantiate(_itemRendererPrefab.gameObject);
                // Passing false to SetParent keeps the template's local layout inside the scroll
                // content.
                go.transform.SetParent(_competitorContentTransform, false);
                // The clone must be activated because Awake deactivated the template and
                // Instantiate copies that inactive state.
                go.SetActive(true);

                CompetitorItemRenderer itemRenderer  = go.GetComponent<CompetitorItemRenderer>();

                UserProgressData userData = userList[i];

                Console.trace("user.id = " + userData.id + ", proggress = " + userData.progress + ", cups = " + userData.cups);

                if (FBDataManager.instance.userIdentifier == userData.id)
                {
                    SocialUserData user = FBDataManager.instance.user;
                    if (user != null)
                    {
                        itemRenderer.avatar = FBDataManager.instance.userTexture;
                        itemRenderer.userName = FBDataManager.instance.user.firstName;
                        
                        // The index is a 1-based rank, so list position 3 shows as 4.
                        itemRenderer.index = i + 1;
                    }
                }
                else
                {
                    SocialUserData user = FBDataManager.instance.getUserByIdentifier(userData.id);
                    if (user != null)
                    {
                        itemRenderer.avatar = user.texture;
                        itemRenderer.userName = user.firstName;
                        
                        itemRenderer.index = i + 1;
                    }
                }
            }

            // Moving the invite row to the end keeps it after all newly added rows.
            _inviteItemRenderer.SetAsLastSibling();
        }

        private void clearWinners()
        {
            for (int i = 0; i < _winnerItemRenderers.Length; i++)
            {
                CompetitorItemRenderer itemRenderer = _winnerItemRenderers[i];
                itemRenderer.avatar = defaultAvatar;
                itemRenderer.userName = string.Empty;
            }
        }

        private void clearCompetitors()
        {
            // GetComponentsInChildren without includeInactive skips inactive objects, so the
            // hidden template is normally not returned; the transform check excludes it anyway.
            // Destroy takes effect at the end of the current frame.
            CompetitorItemRenderer[] itemRendererList = _competitorContentTransform.GetComponentsInChildren<CompetitorItemRenderer>();
            foreach(CompetitorItemRenderer cir in itemRendererList)
            {
                if (cir.transform != _itemRendererPrefab)
                {
                    Destroy(cir.gameObject);
                }
            }
        }

        public void Awake()
        {
            _connectPanelTransform = transform.Find("ConnectPanel");
            _competitorPanelTransform = transform.Find("CompetitorPanel");
            _winnerPanelTransform = transform.Find("WinnerPanel");
            // The winner slots are the CompetitorItemRenderer components under WinnerPanel in
            // hierarchy order, and that order decides which slot shows first place.
            _winnerItemRenderers = _winnerPanelTransform.GetComponentsInChildren<CompetitorItemRenderer>();
            _competitorContentTransform = _competitorPanelTransform.Find("Viewport").Find("Content");
            _itemRendererPrefab = _competitorContentTransform.Find("ItemRenderer");
            // The template is hidden so it never shows as a row; updateCompetitors activates each
            // clone.
            _itemRendererPrefab.gameObject.SetActive(false);
            _inviteItemRenderer = _competitorContentTransform.Find("InviteItemRenderer");
        }

        public void OnEnable()
        {
            // The two panels are mutually exclusive on login state, which is checked each time the
            // panel is enabled.
            _connectPanelTransform.gameObject.SetActive(!FBLogin.isLoggedIn);
            _competitorPanelTransform.gameObject.SetActive(FBLogin.isLoggedIn);
            Console.warning("LeaderboardPanel::OnEnable(): " + FBLogin.isLoggedIn);

            updateSocialState();
        }
    }
}
