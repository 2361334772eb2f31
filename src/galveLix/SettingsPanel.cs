/*
 * Tabbed settings panel in which each tab toggle selects the content child of the same name.
 * tabButtonClick hides every content child, then shows the one named after the first toggle that
 * is on. Awake calls it once so the initial view matches the toggles. Opening sets the top bar
 * title and reports to analytics, and Start fills the four tab labels from the locale table.
 */
namespace galveLix
{
    using branoren;

    using UnityEngine;
    using UnityEngine.UI;

    public class SettingsPanel : Panel
    {
        //--------------------------------------
        // Variables
        //--------------------------------------

        private Transform _tabsTransform;

        private Transform _contentsTransform;

        //--------------------------------------
        // Methods
        //--------------------------------------

        public override void open()
        {
            base.open();

            ((galveLix.Showroom)Level.instance).showroomMenu.topBar.title = LocaleManager.getString("settings_label");

            AnalyticsDecorator.instance.settingsOpen();
        }

        public void tabButtonClick()
        {
            // All content is hidden first, so if no toggle is on, no content stays visible.
            for (int i = 0; i < _contentsTransform.childCount; i++)
            {
                Transform content = _contentsTransform.GetChild(i);
                content.gameObject.SetActive(false);
            }

            for (int i = 0; i < _tabsTransform.childCount; i++)
            {
                Transform child = _tabsTransform.GetChild(i);
                Toggle toggle = child.GetComponent<Toggle>();
                if (toggle.isOn)
                {
                    // A toggle without a same-named content child makes Find return null and the
                    // next line throw.
                    Transform content = _contentsTransform.Find(toggle.name);
                    content.gameObject.SetActive(true);
                    break;
                }
            }

            SoundPlayer.instance.play("ButtonClick");
        }

        public override void applyLocale()
        {
            _tabsTransform.Find("General").Find("Label").GetComponent<Text>().text = LocaleManager.getString("tab_settings");
            _tabsTransform.Find("Controls").Find("Label").GetComponent<Text>().text = LocaleManager.getString("tab_controls");
            _tabsTransform.Find("Languages").Find("Label").GetComponent<Text>().text = LocaleManager.getString("tab_language");
            _tabsTransform.Find("About").Find("Label").GetComponent<Text>().text = LocaleManager.getString("tab_about");
        }

        public void Awake()
        {
            _tabsTransform = transform.Find("TabButtons");
            _contentsTransform = transform.Find("TabContents");

            // Because it is called from Awake, this also plays the click sound once during setup.
            tabButtonClick();
        }

        public void Start()
        {
            applyLocale();
        }
    }
}
