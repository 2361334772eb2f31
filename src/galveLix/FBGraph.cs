/*
 * Static wrappers around FB.API Graph requests for the player, friends, invitable friends and app
 * scores. Each callback logs an error or writes its result into FBDataManager: friend lists go
 * through CacheFriends, avatars go into friendImageTable by user id, and score lists are merged
 * with the local score before being published. Loading friends also starts the score request
 * through updateFriendsState, and most image or data arrivals end with updateSocialUIState.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galveLix {

    public static class FBGraph {

        public static void GetPlayerInfo() {
            Console.trace("GetPlayerInfo");
            // Asks for a 120 by 120 picture alongside the id and names, so the reply also carries
            // the picture URL read below.
            string queryString = "/me?fields=id,first_name,last_name,picture.width(120).height(120)";
            FB.API(queryString, HttpMethod.GET, GetPlayerInfoCallback);
        }

        static void GetPlayerInfoCallback(IGraphResult result) {
            Console.trace("GetPlayerInfoCallback");
            if (result.Error != null) {
                Console.error(result.Error);
            } else {
                FBDataManager.instance.user = new SocialUserData(result.ResultDictionary);
                Console.trace("Player FB id = " + FBDataManager.instance.user.id);
                string pictureURL = GraphUtil.DeserializePictureURL(result.ResultDictionary);
                // updateSocialUIState runs even when no texture came back, leaving userTexture
                // unchanged.
                GraphUtil.LoadImgFromURL(pictureURL, (Texture pictureTexture) => {
                    if (pictureTexture != null) {
                        FBDataManager.instance.userTexture = pictureTexture;
                    }
                    FBDataManager.instance.updateSocialUIState();
                });
            }
        }

        //profile pic
        public static void GetPlayerPicture() {
            // Requests the picture by itself; result.Texture holds the image, so a reply without
            // one is only logged.
            string queryString = GraphUtil.GetPictureQuery("me", 128, 128);
            FB.API(queryString, HttpMethod.GET, delegate(IGraphResult result) {
                Console.trace("PlayerPictureCallback");
                if (result.Error != null) {
                    Console.error(result.Error);
                    return;
                }
                if (result.Texture == null) {
                    Console.trace("PlayerPictureCallback: No Texture returned");
                    return;
                }
                FBDataManager.instance.userTexture = result.Texture;
                FBDataManager.instance.updateSocialUIState();
            });
        }

        // Friends
        public static void GetFriends() {
            string queryString = "/me/friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
            FB.API(queryString, HttpMethod.GET, GetFriendsCallback);
        }

        static void GetFriendsCallback(IGraphResult result) {
            Console.trace("GetFriendsCallback");
            if (result.Error != null) {
                Console.error(result.Error);
            } else {
                object friendsData;
                // A reply without "data" skips caching and avatar loads, yet still reaches
                // updateFriendsState.
                if (result.ResultDictionary.TryGetValue("data", out friendsData)) {
                    List<object> friendList = (List<object>)friendsData;
                    CacheFriends(friendList);
                    //Request all avatar pics
                    foreach (object friend in friendList) {
                        Dictionary<string, object> dict = (Dictionary<string, object>)friend;
                        string userId = (string)dict["id"];
                        // Only uncached ids are fetched; userId is declared inside the loop, so
                        // each callback stores under its own friend's id.
                        if (!FBDataManager.friendImageTable.ContainsKey(userId)) {
                            LoadFriendImgFromID(userId, (Texture pictureTexture) => {
                                if (pictureTexture != null) {
                                    FBDataManager.friendImageTable[userId] = pictureTexture;
                                    FBDataManager.instance.updateSocialUIState();
                                }
                            });
                        }
                    }
                }
                // Runs after CacheFriends so updateFriendsState finds friendList filled.
                FBDataManager.instance.updateFriendsState();
            }
        }

        //Friends to invite
        public static void GetInvitableFriends() {
            string queryString = "/me/invitable_friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
            FB.API(queryString, HttpMethod.GET, GetInvitableFriendsCallback);
        }

        static void GetInvitableFriendsCallback(IGraphResult result) {
            Console.trace("GetInvitableFriendsCallback");
            if (result.Error != null) {
                Console.error(result.Error);
            } else {
                object friendsData;
                if (result.ResultDictionary.TryGetValue("data", out friendsData)) {
                    List<object> friendList = (List<object>)friendsData;
                    // Invitable friends go into the same FBDataManager.friendList as friends,
                    // through CacheFriends.
                    CacheFriends(friendList);
                }
            }
        }

        //friend cache

        static void CacheFriends(List<object> newFriends) {
            // A non-empty list is extended in place, so friends and invitable friends end up in
            // one list and a repeated call appends the same entries again; a null or empty list is
            // replaced by the given list object itself.
            if (FBDataManager.friendList != null && FBDataManager.friendList.Count > 0) {
                FBDataManager.friendList.AddRange(newFriends);
            } else {
                FBDataManager.friendList = newFriends;
            }
        }

        //Scores
        public static void GetScores() {
            string queryString = "/app/scores?fields=score,user.limit(20)";
            // Asks for app-wide scores with the user of each entry, which HandleScoresData reads
            // through its "user" key.
            FB.API(queryString, HttpMethod.GET, GetScoresCallback);
        }

        static void GetScoresCallback(IGraphResult result) {
            Console.trace("GetScoresCallback");
            if (result.Error != null) {
                Console.error(result.Error);
            } else {
                // Starts empty so a reply without "data" still publishes an empty score list and
                // sets ScoresReady.
                List<object> scoreList = new List<object>();
                object scoresData;
                if (result.ResultDictionary.TryGetValue("data", out scoresData)) {
                    scoreList = (List<object>)scoresData;
                }
                HandleScoresData(scoreList);
                FBDataManager.instance.updateSocialUIState();
            }
        }

        //This function has the task of inserting the local players score promptly and
        //preventing it being overridden in the unfortunate case that a leaderboard request happens
        //between a submitscore call and the server's internal application of it
        static void HandleScoresData(List<object> scoresResponse) {
            // Entries are kept in server order; only the local player's entry is changed.
            List<object> scores = new List<object>();
            foreach (object entry in scoresResponse) {
                Dictionary<string, object> entryDictionary = (Dictionary<string, object>)entry;
                Dictionary<string, object> user = (Dictionary<string, object>)entryDictionary["user"];
                string userId = (string)user["id"];
                // For example, a server score of 120 with FBDataManager.Score at 150 rewrites this
                // entry's "score" to "150" and sets HighScore to 150; with Score at 90 the entry
                // keeps 120.
                if (string.Equals(userId, AccessToken.CurrentAccessToken.UserId)) {
                    int localScore = GraphUtil.GetScoreFromEntry(entryDictionary);
                    Console.trace("Local players score on server is " + localScore);
                    if (localScore < FBDataManager.Score) {
                        Console.trace("Locally overriding with just acquired score: " + FBDataManager.Score);
                        localScore = FBDataManager.Score;
                    }
                    // Stored back as a string in the entry, and HighScore follows the merged value
                    // even when it is lower than a HighScore set earlier.
                    entryDictionary["score"] = localScore.ToString();
                    FBDataManager.HighScore = localScore;
                }
                scores.Add(entryDictionary);

                //Request all avatar pics if not cached yet
                if (!FBDataManager.friendImageTable.ContainsKey(userId)) {
                    LoadFriendImgFromID(userId, (Texture pictureTexture) => {
                        if (pictureTexture != null) {
                            FBDataManager.friendImageTable[userId] = pictureTexture;
                            FBDataManager.instance.updateSocialUIState();
                        }
                    });
                }
            }
            // Published last, so ScoresReady only turns true once every entry is merged.
            FBDataManager.Scores = scores;
        }

        // UTILITY FUNCTIONS

        static void LoadFriendImgFromID(string userID, Action<Texture> callback) {
            // The callback runs only on a reply with a texture; errors and empty replies are just
            // logged, so callers never hear of a failed load.
            FB.API(
                GraphUtil.GetPictureQuery(userID, 128, 128),
                HttpMethod.GET,
                delegate (IGraphResult result) {
                    if (result.Error != null) {
                        Console.error(result.Error + ": for friend " + userID);
                    } else {
                        if (result.Texture == null) {
                            Console.warning("LoadFriendImg: No Texture returned");
                        } else {
                            callback.Invoke(result.Texture);
                        }
                    }
                });
        }

    }
}
