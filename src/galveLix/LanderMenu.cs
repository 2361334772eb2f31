/*
 * Awake finds the TitlePanel child and hides it. Start then opens it after a 2.5 second delay
 * unless it is already active.
 */
using UnityEngine;

namespace galveLix
{
    public class LanderMenu : MonoBehaviour
    {
        private TitlePanel _titlePanel;

        public TitlePanel titlePanel
        {
            get { return _titlePanel; }
        }

        public void Awake()
        {
            _titlePanel = transform.Find("TitlePanel").GetComponent<TitlePanel>();
            // Hiding the panel here makes isOpened read false in Start, so the delayed open runs.
            _titlePanel.gameObject.SetActive(false);
        }

        public void Start()
        {
            if (!titlePanel.isOpened)
            {
                titlePanel.open(2.5f);
            }
        }
    }
}
