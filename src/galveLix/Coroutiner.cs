/*
 * Lets code without a MonoBehaviour run a coroutine: each call creates a new GameObject carrying a
 * CoroutinerInstance, which runs the work and then destroys itself.
 */
using System.Collections;
using UnityEngine;

namespace galveLix {
    //https://forum.unity3d.com/threads/call-a-coroutine-anywhere-as-a-static-method.349603/

    public class Coroutiner {

        public static Coroutine StartCoroutine(IEnumerator iterationResult) {
            GameObject go = new GameObject("Coroutiner");
            CoroutinerInstance mb = go.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
            return mb.ProcessWork(iterationResult);
        }
    }
}
