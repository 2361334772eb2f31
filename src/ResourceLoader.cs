/*
 * Caches Resources.Load results in one static dictionary keyed by path and shared by both
 * overloads, so a path is read from Resources only on its first request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ResourceLoader : MonoBehaviour
{

    static Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();
    public static UnityEngine.Object LoadRes(string title)
    {
        if (!loaded.ContainsKey(title))
        {
            UnityEngine.Object res = Resources.Load(title, typeof(UnityEngine.Object));
            // A missing asset is logged and still cached as null, so later calls return null
            // without retrying or logging again.
            if (res == null)
            {
                
                Debug.Log(title + " not exist");
            }
            loaded.Add(title, res);
            return res;
        }
        else
        {
            return loaded[title];
        }
    }

    public static T LoadRes<T>(string title) where T : UnityEngine.Object
    {
        if (!loaded.ContainsKey(title))
        {
            UnityEngine.Object res = Resources.Load<T>(title);
            if (res == null)
            {

                Debug.Log(title + " not exist");
            }
            loaded.Add(title, res);
            return res as T;
        }
        else
        {
            // An entry cached by the other overload as a different type comes back as null from
            // this cast.
            return loaded[title] as T;
        }

    }


}
