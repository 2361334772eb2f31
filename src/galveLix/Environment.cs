/*
 * Scene component that sets the audio mix and pre-pools seasonal flora. Awake pools five flora
 * prefabs unless the decoration is the default, and Start picks one of four mixer snapshots from
 * the sound and music settings; subclasses extend applySettings.
 */
using UnityEngine;
using UnityEngine.Audio;
using branoren;

namespace galveLix {
    public class Environment : MonoBehaviour {

        public AudioMixerSnapshot soundAndMusic;
        public AudioMixerSnapshot soundOnly;
        public AudioMixerSnapshot musicOnly;
        public AudioMixerSnapshot silence;
        public string floraDecoration = "Summer";

        //--------------------------------------
        // public methods
        //--------------------------------------

        //this way child classes can override specific settings
        public virtual void applySettings() {
            bool soundEnabled = SettingManager.data.soundEnabled;
            bool musicEnabled = SettingManager.data.musicEnabled;
            // Each of the four on/off combinations maps to one snapshot, blended in over 0.5
            // seconds.
            if (soundEnabled && musicEnabled) {
                soundAndMusic.TransitionTo(.5f);
            } else if (soundEnabled) {
                soundOnly.TransitionTo(.5f);
            } else if (musicEnabled) {
                musicOnly.TransitionTo(.5f);
            } else {
                silence.TransitionTo(.5f);
            }
        }

        //--------------------------------------
        // EVENT HANDLERS
        //--------------------------------------

        public void Awake() {
            // For example "Winter" hands the paths Environment/Winter_1 through
            // Environment/Winter_5 to ObjectPool, each with 75.
            if (floraDecoration != "Summer") {
                for (int i = 1; i <= 5; i++) {
                    ObjectPool.poolInstanceFromResourses("Environment/" + floraDecoration + "_" + i, 75);
                }
            }
        }

        public void Start() {
            applySettings();
        }
    }
}
