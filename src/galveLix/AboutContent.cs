/*
 * Fills the about screen's label once at startup, using its editor-set text as a format template.
 */
namespace galveLix
{
    using branoren;

    using UnityEngine;
    using UnityEngine.UI;

    public class AboutContent : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------

        [SerializeField]
        Text _text;

        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------

        private void Start()
        {
            // Placeholder {0} receives Application.version and {1} receives the bundle version
            // code.
            _text.text = string.Format(_text.text, Application.version, CurrentBundleVersion.bundleVersionCode);
        }
    }
}
