/*
 * Fills one lottery entry: writes the name and description into labels and sets the icon sprite,
 * all under the "SuitState" child.
 */
using UnityEngine.UI;
using UnityEngine;

namespace galveLix
{
    public class BoosterLotteryItemRenderer:MonoBehaviour
    {
        public int amount;

        public BoosterLotteryItemRenderer() { }

        // "Hook" functions //--------------------------------------

        public void create(Sprite icon, string name, string description, int price)
        {
            // Children are looked up on every call; if a child is missing, the following
            // GetComponent call throws.
            Transform suit = transform.Find("SuitState");

            suit.Find("Label").GetComponent<Text>().text = name;
            suit.Find("DescriptionLabel").GetComponent<Text>().text = description;

            Image image = suit.Find("Icon").GetComponent<Image>();
            image.sprite = icon;
        }
    }
}
