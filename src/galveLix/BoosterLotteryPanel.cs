/*
 * Shows five randomly drawn booster actions each time the panel opens. A fixed weight table is
 * expanded into a list in which each action name appears as many times as its weight, so a uniform
 * pick from the list follows the weights. Each entry is cloned from a hidden template row, given a
 * sprite looked up by action name, and filled by BoosterLotteryItemRenderer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using branoren;

namespace galveLix
{
    public class BoosterLotteryPanel:Panel
    {
        public Sprite[] actions;

        private Transform _itemRendererPrefab;
        private Transform _itemsTransform;

        /// <summary>
        /// The weights sum to 195, so one draw picks BombAction with chance 15/195 (about 7.7%) and
        /// Position_1_Action with chance 5/195 (about 2.6%).
        /// </summary>
        private static readonly Dictionary<string, int> _actionProbabilityTable = new Dictionary<string, int>()
        {
            {"BombAction", 15},
            {"ElectricRayAction", 20},
            {"EMPAction", 15},
            {"DoubleAction", 20},
            {"MineAction", 15},
            {"Position_1_Action", 5},
            {"Position_2_Action", 10},
            {"Position_3_Action", 15},
            {"RocketAction", 20},
            {"RepairAction", 20},
            {"ShieldAction", 20},
            {"SpeedUpAction", 20}
        };

        /// <summary>
        /// Rebuilt on every open; it holds 195 names while the table stays as it is.
        /// </summary>
        private static List<string> _actionProbabilityList;

        public BoosterLotteryPanel() { }

        // "Hook" functions //--------------------------------------

        private static void calculateProbabilities()
        {
            // Добавляем все действия в лист
            _actionProbabilityList = new List<string>();

            // Each key is added once per unit of its weight, so a weight of 0 would leave that
            // action out of the draw.
            foreach (KeyValuePair<string, int> pair in _actionProbabilityTable)
            {
                for (int idx = 0; idx < pair.Value; idx++)
                {
                    _actionProbabilityList.Add(pair.Key);
                }
            }

            // Перетасовываем
            _actionProbabilityList = _actionProbabilityList.OrderBy(x => UnityEngine.Random.value).ToList();
        }
        
        private Sprite getActionSpriteByName(string name)
        {
            // The three position variants share the one sprite "action_PositionAction"; the rename
            // is local, so addItem still passes the original name to the renderer's label.
            if (name == "Position_1_Action" || name == "Position_2_Action" || name == "Position_3_Action")
                name = "PositionAction";

            foreach (var action in actions)
            {
                if (action.name == "action_" + name) return action;
            }

            // Reached when no sprite in actions is named "action_" plus the name; at that point
            // addItem has already created and activated the clone, which stays unfilled.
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
            // Passing false keeps the template's local layout values instead of preserving its
            // world position.
            item.transform.SetParent(_itemsTransform, false);
            item.SetActive(true);

            Sprite icon = getActionSpriteByName(name);
            BoosterLotteryItemRenderer renderer = item.GetComponent<BoosterLotteryItemRenderer>();
            renderer.create(icon, name, description, price);
        }

        // Panel callbacks //--------------------------------------

        public override void open()
        {
            base.open();
            calculateProbabilities();
            // Rows from the previous open are destroyed; the template is kept because every new
            // row is cloned from it.
            foreach (Transform child in _itemsTransform)
            {
                if (child != _itemRendererPrefab) Destroy(child.gameObject);
            }

            (Level.instance as Showroom).showroomMenu.topBar.title =
                branoren.LocaleManager.getString("booster_store_label");

            // Five independent draws, so the same action can appear more than once; the integer
            // Random.Range excludes its upper bound, so rndIndex runs from 0 to Count-1.
            for(int i=0; i < 5; i++)
            {
                int lengthList = _actionProbabilityList.Count;
                int rndIndex = UnityEngine.Random.Range(0, lengthList); 
                
                addItem(_actionProbabilityList[rndIndex], "description", 0);
            }
        }

        // Unity calls //--------------------------------------

        public void Awake()
        {
            _itemsTransform = transform.Find("Items");
            _itemRendererPrefab = _itemsTransform.Find("ItemRenderer");
            // The template stays inactive so it never shows as a row; addItem activates each
            // clone.
            _itemRendererPrefab.gameObject.SetActive(false);
        }
    }
}
