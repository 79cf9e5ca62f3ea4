/*
 * Builds a map from serialized data: LoadMap spawns a child hill object per entry, with mesh, 2D
 * collider and Hill component, and counts them; CheckLoaded compares that count with the entry
 * total, then sets loaded and fires EventMapLoaded through EventManager.
 */
using System.Collections;
using System.Collections.Generic;
using RALNEDEX.Serializable;
using UnityEngine;

namespace RALNEDEX.Map
{
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// Event name broadcast once the hill count reaches the map's hill total.
        /// </summary>
        public static string EventMapLoaded = "RALNEDEX.Map.Map.EventMapLoaded";
        public Material groundMaterial;
        public Material groundMaterial1;

        public bool loaded;
        private bool hillsLoaded;
        /// <summary>
        /// Incremented per generated hill and accumulates over every LoadMap call on this
        /// component.
        /// </summary>
        private int loadedHillsCount;

        IEnumerator Start()
        {
            yield break;
        }

        public void LoadMap(RALNEDEX.Serializable.Map mapJson)
        {
            foreach (var hillJson in mapJson.hills)
            {
                // GenerateHill yields only at its end, so StartCoroutine runs it through before
                // returning; with 3 hills the count is 3 before CheckLoaded starts.
                StartCoroutine(GenerateHill(hillJson));
            }
            StartCoroutine(CheckLoaded(mapJson));
        }

        IEnumerator GenerateHill(RALNEDEX.Serializable.Hill hillJson)
        {
            var hillGo = new GameObject();
            hillGo.name = "Hill";
            hillGo.transform.parent = transform;
            hillGo.transform.localPosition = hillJson.position.ToVector3();
            
            hillGo.AddComponent<MeshFilter>();
            hillGo.AddComponent<PolygonCollider2D>();

            var hill = hillGo.AddComponent<RALNEDEX.Map.Hill>();
            hill.Make(hillJson.start.ToVector3d(), hillJson.extremum.ToVector3d(), hillJson.end.ToVector3d(), hillJson.groundHeight, hillJson.smoothing);

            MeshRenderer renderer = hillGo.AddComponent<MeshRenderer>();

            renderer.material = groundMaterial;
            renderer.material = groundMaterial1;

            loadedHillsCount += 1;

            yield break;
        }

        IEnumerator CheckLoaded(RALNEDEX.Serializable.Map mapJson)
        {
            // A map with zero hills also passes, since 0 >= 0.
            if (loadedHillsCount >= mapJson.hills.Count)
            {
                hillsLoaded = true;
            }

            if (hillsLoaded)
            {
                loaded = true;
                EventManager.TriggerEvent(EventMapLoaded);
            }
            else
            {
                yield return null;
            }
        }
    }
}
