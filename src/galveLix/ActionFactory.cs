/*
 * Holds static tables keyed by the same action names: the AI behaviour type, the quantity granted,
 * and a weight for random selection. create builds a weighted pick list and pre-pools four prefabs
 * per action, plus ice ball, ice block and rocket devices. It must run before getBoosterAction,
 * whose list is null until then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using branoren;

namespace galveLix
{
    public class ActionFactory
    {

        private static readonly Dictionary<string, Type> _actionAIBehaviourTable = new Dictionary<string, Type>()
        {
            {"BombAction", typeof(BombAIBehaviour)},
            {"ElectricRayAction", typeof(ElectricRayAIBehaviour)},
            {"EMPAction", typeof(EMPAIBehaviour)},
            {"IceBallAction", typeof(IceBallAIBehaviour)},
            {"MineAction", typeof(MineAIBehaviour)},
            {"RocketAction", typeof(RocketAIBehaviour)},
            {"RepairAction", typeof(RepairAIBehaviour)},
            {"ShieldAction", typeof(ShieldAIBehaviour)},
            {"SpeedUpAction", typeof(SpeedUpAIBehaviour)},
        };

        private static readonly Dictionary<string, int> _actionQuantityTable = new Dictionary<string, int>()
        {
            {"BombAction", 1},
            {"ElectricRayAction", 1},
            {"EMPAction", 1},
            {"IceBallAction", 1},
            {"MineAction", 1},
            {"RocketAction", 1},
            {"RepairAction", 1},
            {"ShieldAction", 1},
            {"SpeedUpAction", 3},
        };

        private static readonly Dictionary<string, int> _actionProbabilityTable = new Dictionary<string, int>()
        {
            {"BombAction", 15},
            {"ElectricRayAction", 10},
            {"EMPAction", 15},
            {"IceBallAction", 15},
            {"MineAction", 15},
            {"RocketAction", 15},
            {"RepairAction", 15},
            {"ShieldAction", 15},
            {"SpeedUpAction", 25},
        };

        private static List<string> _actionProbabilityList;

        /// <summary>
        /// Each name is added as many times as its weight, so the list holds 140 entries. A uniform
        /// index then picks SpeedUpAction with chance 25/140 and ElectricRayAction with 10/140.
        /// </summary>
        private static void calculateProbabilities()
        {
            _actionProbabilityList = new List<string>();
            foreach (var kvp in _actionProbabilityTable)
            {
                for (int i=0; i< kvp.Value; ++i)
                {
                    _actionProbabilityList.Add(kvp.Key);
                }
            }
            _actionProbabilityList = _actionProbabilityList.OrderBy(x => UnityEngine.Random.value).ToList();
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so the index stays within the
        /// list.
        /// </summary>
        public static string getBoosterAction()
        {
            int index = UnityEngine.Random.Range(0, _actionProbabilityList.Count);
            return _actionProbabilityList[index];
        }

        /// <summary>
        /// Both lookups index the dictionaries directly, so an unknown name throws
        /// KeyNotFoundException.
        /// </summary>
        public static Type getBoosterAIBehaviour(string name)
        {
            return _actionAIBehaviourTable[name];
        }

        public static int getBoosterQuantity(string name)
        {
            return _actionQuantityTable[name];
        }

        public static void create()
        {
            calculateProbabilities();
            foreach (var kvp in _actionProbabilityTable)
            {
                // Prefab paths are built from the table keys, so each key must match a resource
                // under BoosterActions.
                ObjectPool.poolInstanceFromResourses(string.Format("BoosterActions/{0}", kvp.Key), 4);
            }
            ObjectPool.poolInstanceFromResourses("Devices/IceBall", 8);
            ObjectPool.poolInstanceFromResourses("Devices/IceBlock", 8);
            ObjectPool.poolInstanceFromResourses("Devices/Rocket", 8);

        }

    }
}
