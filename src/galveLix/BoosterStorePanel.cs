/*
 * Lists a fixed set of six booster actions with prices each time the panel opens. Each row is
 * cloned from a hidden template and filled through BoosterStoreItemRenderer. Prices follow that
 * renderer's sign rule: PositionAction is free, EMPAction costs 5 beads, and the others are coin
 * prices.
 */
using UnityEngine;
using branoren;

namespace galveLix
{
	public class BoosterStorePanel:Panel
	{
        public Sprite[] actions;

        private Transform _itemRendererPrefab;
        private Transform _itemsTransform;

        public BoosterStorePanel() { }

        // "Hook" functions //--------------------------------------

        private Sprite getActionSpriteByName(string name)
        {
            // Sprites are matched by asset name, "action_" followed by the action name, for
            // example "action_BombAction".
            foreach (var action in actions)
            {
                if (action.name == "action_" + name) return action;
            }

            // Thrown when nothing matches; by then the row for that action has already been
            // created and activated.
            throw new UnityException("Cannot find sprite for action 'action_" + name + "'.");
        }

        // Button handler //--------------------------------------

        public void itemClick(BoosterStoreItemRenderer item)
        {
            SoundPlayer.instance.play("ButtonClick", 0);

            Console.trace("itemClick(BoosterStoreItemRenderer item)");
        }

        private void addItem(string name, string description, int price)
        {
            GameObject item = Instantiate(_itemRendererPrefab.gameObject);
            item.transform.SetParent(_itemsTransform, false);
            item.SetActive(true);

            Sprite icon = getActionSpriteByName(name);
            BoosterStoreItemRenderer renderer = item.GetComponent<BoosterStoreItemRenderer>();
            renderer.create(icon, name, description, price);
        }
        
        // Panel callbacks //--------------------------------------

        public override void open()
        {
            base.open();

            (Level.instance as Showroom).showroomMenu.topBar.title =
                branoren.LocaleManager.getString("booster_store_label");

            // Old rows are destroyed before new ones are added, so repeated opens don't stack
            // duplicates; the template is skipped because every clone comes from it.
            foreach (Transform child in _itemsTransform)
            {
                if (child != _itemRendererPrefab) Destroy(child.gameObject);
            }
            addItem("PositionAction", "description", 0);
            addItem("BombAction", "description", 500);
            addItem("ElectricRayAction", "description", 500);
            addItem("EMPAction", "description", -5);
            addItem("MineAction", "description", 2500);
            addItem("RocketAction", "description", 2500);
        }

        // Unity calls //--------------------------------------

        public void Awake()
        {
            _itemsTransform = transform.Find("Items");
            _itemRendererPrefab = _itemsTransform.Find("ItemRenderer");
            // The template stays inactive so it never shows as a row itself.
            _itemRendererPrefab.gameObject.SetActive(false);
        }
    }
}
