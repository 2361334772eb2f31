/*
 * Fills one store row and encodes the currency in the sign of price. A price of 0 shows only the
 * free button, a negative price shows the beads icon, and a positive price shows the coins icon.
 */
using UnityEngine.UI;
using UnityEngine;

namespace galveLix
{
    public class BoosterStoreItemRenderer:MonoBehaviour
    {
        public int amount;

        public BoosterStoreItemRenderer() { }

        // "Hook" functions //--------------------------------------

        public void create(Sprite icon, string name, string description, int price)
        {
            transform.Find("Label").GetComponent<Text>().text = name;
            transform.Find("DescriptionLabel").GetComponent<Text>().text = description;

            Image image = transform.Find("Icon").GetComponent<Image>();
            image.sprite = icon;

            Transform buyButton = transform.Find("BuyButton");
            Transform freeButton = transform.Find("FreeButton");

            // Exactly one of the two buttons is active for any price.
            buyButton.gameObject.SetActive(price != 0);
            freeButton.gameObject.SetActive(price == 0);
            if (price != 0)
            {
                buyButton.Find("BeadsIcon").gameObject.SetActive(price < 0);
                buyButton.Find("CoinsIcon").gameObject.SetActive(price > 0);
                // Only the magnitude is shown: -5 appears as 5 beside the beads icon, and 2500 as
                // the formatted 2500 beside the coins icon.
                buyButton.Find("Text").GetComponent<Text>().text = branoren.NumberFormatter.format(Mathf.Abs(price));
            }
        }
    }
}
