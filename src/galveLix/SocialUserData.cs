/*
 * Read-only view over one Facebook user dictionary as returned by the Graph API; each property
 * reads its key on every access, and the avatar comes from the shared FBDataManager image cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace galveLix {

    public class SocialUserData {
        IDictionary<string, object> _data;

        //--------------------------------------
        // ctor
        //--------------------------------------

        public SocialUserData(IDictionary<string, object> data) {
            _data = data;
        }

        //--------------------------------------
        // getters/setters
        //--------------------------------------

        public string id {
            get { return (string)_data["id"]; }
        }

        public string name {
            // Joins with one space, so first "A" and last "B" give "A B".
            get { return firstName + " " + lastName; }
        }

        public string firstName {
            get { return (string)_data["first_name"]; }
        }

        public string lastName {
            get { return (string)_data["last_name"]; }
        }

        public Texture texture {
            get {
                // Null until an avatar for this id has been loaded into the cache.
                if (FBDataManager.friendImageTable.ContainsKey(id)) {
                    return FBDataManager.friendImageTable[id];
                } else {
                    return null;
                }
            }
        }

    }
}
