using System.Collections;
using System.Collections.Concurrent;
using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// Runs work queued from other threads (the Android UI thread) as coroutines on Unity's main thread.
    /// </summary>
    public class MainThreadManager : MonoBehaviour
    {
        private static readonly ConcurrentQueue<IEnumerator> queue = new ConcurrentQueue<IEnumerator>();

        public static void Enqueue(IEnumerator action)
        {
            queue.Enqueue(action);
        }

        private void Update()
        {
            while (queue.TryDequeue(out IEnumerator action))
            {
                StartCoroutine(action);
            }
        }
    }
}
