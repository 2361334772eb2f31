/*
 * Shows a price on a button and picks the button's sprite by affordability: red when
 * SettingManager.data.beads is below the price, green otherwise.
 */
using UnityEngine.UI;
using UnityEngine;

namespace galveLix 
{
    public class ChargeButton:MonoBehaviour
    {
        public Sprite greenButtonSprite;
        public Sprite redButtonSprite;

        private int _price;

        public ChargeButton() { }

        // "Hook" functions //--------------------------------------

        public int price
        { 
            get { return _price; }
            set
            {
                // The sprite is decided only when price is assigned, so it follows the bead
                // balance only when price is set again, as ChargePanel does on every charge
                // update.
                _price = value;

                transform.Find("Price").GetComponent<Text>().text = branoren.NumberFormatter.format(value);

                if (SettingManager.data.beads < value)
                {
                    transform.GetComponent<Image>().sprite = redButtonSprite;
                }
                else
                {
                    transform.GetComponent<Image>().sprite = greenButtonSprite;
                }
            }
        }
    }
}
