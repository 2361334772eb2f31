/*
 * Holds the game's Facebook social state: a lazily created singleton for score, high score, user
 * and avatar, plus static friend lists, leaderboard entries and an avatar cache keyed by user id.
 * FBGraph callbacks fill these; once friends are cached, updateFriendsState sends their ids to
 * RequestService, whose reply refreshes the showroom leaderboard and track views if they are on
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using branoren;

namespace galveLix {
    public class FBDataManager {
        public const string ServerURL = "https://friendsmash-unity.herokuapp.com/";
        private static FBDataManager _instance = null;
        private int score;
        /// <summary>
        /// Null until a high score is stored; HighScore then reads the missing value as 0.
        /// </summary>
        private int? highScore;
        public static bool ScoringLockout;
        public static bool highScorePending = false;
        /// <summary>
        /// Set by the Scores setter, so it turns true on the first assignment even if the list is
        /// empty.
        /// </summary>
        public static bool ScoresReady = false;
        private static List<object> scores;
        public static string FriendName = "Blue Guy";
        public static string FriendID = null;
        public static Texture FriendTexture = null;
        public static int CelebFriend = -1;
        public static List<object> friendList;
        public static List<object> invitableFriendList = new List<object>();
        public static Dictionary<string, Texture> friendImageTable = new Dictionary<string, Texture>();//solo persistent because view has to restore image from cache
        public Texture userTexture;
        public SocialUserData user;

        //--------------------------------------
        // ctor
        //--------------------------------------

        private FBDataManager() {
        }

        //--------------------------------------
        // getters/setters
        //--------------------------------------

        public static FBDataManager instance {
            // Created on first access; the private constructor keeps this the only instance.
            get {
                if (_instance == null) {
                    _instance = new FBDataManager();
                }
                return _instance;
            }
        }

        public static int Score {
            get { return instance.score; }
            set { instance.score = value; }
        }

        public static int HighScore {
            get { return instance.highScore.HasValue ? instance.highScore.Value : 0; }
            set { instance.highScore = value; }
        }

        public static List<object> Scores {
            get { return scores; }
            set {
                scores = value;
                ScoresReady = true;
            }
        }

        public string userIdentifier {
            // Reads the current access token, so it needs an active Facebook login.
            get { return AccessToken.CurrentAccessToken.UserId; }
        }

        //--------------------------------------
        // PUBLIC METHODS
        //--------------------------------------

        public SocialUserData getUserByIdentifier(string id) {
            // Wraps each raw entry in a SocialUserData until the ids match; returns null when none
            // does, and friendList must already be set.
            for (int i = 0; i < friendList.Count; i++) {
                SocialUserData user = new SocialUserData(friendList[i] as Dictionary<string, object>);
                if (user.id == id) {
                    return user;
                }
            }
            return null;
        }

        public void updateFriendsState() {
            // Slots stay null for entries without an "id" key, so the array always has one slot
            // per friend.
            string[] friendIdArray = new string[friendList.Count];
            for (int i = 0; i < friendList.Count; i++) {
                Dictionary<string, object> friend = friendList[i] as Dictionary<string, object>;
                object friendId;
                if (friend.TryGetValue("id", out friendId)) {
                    friendIdArray[i] = friendId.ToString();
                }
            }
            RequestService.instance.sendGetScore(friendIdArray, getScoreRequestCallback);
        }

        //--------------------------------------
        // PRIVATE METHODS
        //--------------------------------------

        private void getScoreRequestCallback() {
            Console.warning("getScoreRequestCallback()");
            // The refresh only applies in the showroom; in any other level the reply is ignored.
            if (!(Level.instance is Showroom)) {
                return;
            }
            ShowroomMenu menu = (Level.instance as Showroom).showroomMenu;
            Transform leaderboard = menu.tracksPanel.Find("LeaderboardPanel");
            Transform trackList = menu.tracksPanel.Find("Scroll View");
            // Reruns the panel's OnEnable by hand, since it is already active and Unity would not
            // call it again.
            if (leaderboard.gameObject.activeInHierarchy) {
                LeaderboardPanel lb = leaderboard.GetComponent<LeaderboardPanel>();
                lb.OnEnable();
            }
            if (trackList.gameObject.activeInHierarchy) {
                // TrackListVew sits on tracksPanel itself, while the visibility check uses its
                // "Scroll View" child.
                TrackListVew tlv = menu.tracksPanel.GetComponent<TrackListVew>();
                foreach (TrackView tv in tlv.TrackViews) {
                    tv.UpdateSocialState();
                }
                Console.warning("Track list is open, update avatars");
            }
        }

        public void updateSocialUIState() {
            ShowroomMenu menu = (Level.instance as Showroom).showroomMenu;
        }
    }
}
