/*
 * Keeps ready instances of prefabs so effects, weapons and parts are reused instead of created
 * each time. A pool is keyed by the prefab's name, the last segment of its Resources path
 * ("Devices/Rocket" -> "Rocket"), and pooled instances keep that bare name. Free instances wait
 * inactive under the scene's pool object; a pool that runs dry grows by one. The pool object is
 * the one placed in the scene, or one made on first use, and goes away with its scene.
 */
using System.Collections.Generic;

using UnityEngine;

namespace branoren
{
	public class ObjectPool : MonoBehaviour
	{
		private static ObjectPool _instance;
		private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

		private readonly Dictionary<string, List<GameObject>> _free = new Dictionary<string, List<GameObject>>();

		/// <summary>
		/// The scene's pool, or null when the scene has none yet.
		/// </summary>
		public static ObjectPool instance
		{
			get { return _instance != null ? _instance : null; }
		}

		public void Awake()
		{
			if (_instance == null) _instance = this;
		}

		private static ObjectPool pool
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Loads the prefab at resourcePath and adds count inactive instances to its pool.
		/// </summary>
		public static void poolInstanceFromResourses(string resourcePath, int count)
		{
			string key = resourcePath.Substring(resourcePath.LastIndexOf('/') + 1);
			GameObject prefab = Resources.Load<GameObject>(resourcePath);
			if (prefab == null)
			{
				MyConsole.error("ObjectPool: no prefab at Resources/" + resourcePath);
				return;
			}
			_prefabs[key] = prefab;
			extendInstance(key, count);
		}

		public static bool hasInstance(string name)
		{
			return _prefabs.ContainsKey(name);
		}

		public static void extendInstance(string name, int count)
		{
			for (int i = 0; i < count; i++)
			{
				GameObject go = create(name);
				if (go == null) return;
				poolInstance(go);
			}
		}

		/// <summary>
		/// Takes a free instance out of the pool, detached from it; activate false leaves it
		/// inactive for the caller to place and switch on.
		/// </summary>
		public static GameObject getInstance(string name, bool activate = false)
		{
			List<GameObject> free = pool.freeList(name);
			free.RemoveAll(go => go == null);

			GameObject instance;
			if (free.Count > 0)
			{
				instance = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				instance = create(name);
				if (instance == null) return null;
				instance.SetActive(false);
			}
			instance.transform.SetParent(null, false);
			if (activate) instance.SetActive(true);
			return instance;
		}

		public static T getInstance<T>(string name, bool activate) where T : Component
		{
			GameObject instance = getInstance(name, activate);
			return instance == null ? null : instance.GetComponent<T>();
		}

		/// <summary>
		/// Returns an instance to the pool of its name: deactivated and kept under the pool.
		/// </summary>
		public static void poolInstance(GameObject instance)
		{
			List<GameObject> free = pool.freeList(instance.name);
			instance.SetActive(false);
			instance.transform.SetParent(pool.transform, false);
			if (!free.Contains(instance)) free.Add(instance);
		}

		private List<GameObject> freeList(string name)
		{
			List<GameObject> free;
			if (!_free.TryGetValue(name, out free))
			{
				free = new List<GameObject>();
				_free[name] = free;
			}
			return free;
		}

		private static GameObject create(string name)
		{
			GameObject prefab;
			if (!_prefabs.TryGetValue(name, out prefab) || prefab == null)
			{
				MyConsole.error("ObjectPool: no pool named " + name);
				return null;
			}
			GameObject go = (GameObject)Object.Instantiate(prefab);
			go.name = name;
			return go;
		}
	}
}
