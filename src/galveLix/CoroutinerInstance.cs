/*
 * Host component for Coroutiner: it survives scene loads, runs the given enumerator as a nested
 * coroutine, and destroys its own GameObject once that finishes.
 */
using System.Collections;
using UnityEngine;

namespace galveLix
{
    //https://forum.unity3d.com/threads/call-a-coroutine-anywhere-as-a-static-method.349603/

    public class CoroutinerInstance : MonoBehaviour
    {
        /// <summary>
        /// Awake runs inside AddComponent, so persistence is already set before ProcessWork starts
        /// any work.
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        public Coroutine ProcessWork(IEnumerator iterationResult)
        {
            return StartCoroutine(DestroyWhenComplete(iterationResult));
        }

        public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
        {
            yield return StartCoroutine(iterationResult);
            Destroy(this.gameObject);
        }
    }

}
