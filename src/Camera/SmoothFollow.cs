/*
 * Pins this object's x and y to a target's position plus a 2D offset every frame, and keeps its
 * own z.
 */
using UnityEngine;
using System.Collections;

namespace RALNEDEX.Camera
{
    public class SmoothFollow : MonoBehaviour
    {
        public Vector2 offest;
        public Transform target;

        public SmoothFollow()
        {
        }

        /// <summary>
        /// Each call starts a new Follow coroutine; the loop ends on the first frame after target
        /// becomes null.
        /// </summary>
        public void SetTarget(Transform target)
        {
            this.target = target;
            StartCoroutine(Follow());
        }

        IEnumerator Follow()
        {
            while (target != null)
            {
                transform.position = new Vector3(target.position.x + offest.x,
                    target.position.y + offest.y,
                    transform.position.z);

                yield return null;
            }
        }
    }
}
