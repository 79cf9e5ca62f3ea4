using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEDEX.Serializable
{
    /// <summary>
    /// A map's file: its name, author, description and hills.
    /// </summary>
    [System.Serializable]
    public class Map
    {
        /// <summary>
        /// An entry of the map list: the path of one map's file under Resources.
        /// </summary>
        [System.Serializable]
        public class Resource
        {
            public string path;
        }

        public string name;
        public string authorName;
        public string description;
        public List<Hill> hills;

        public static IEnumerator FromResource(Resource resource, Action<Map> callback)
        {
            callback(JsonUtility.FromJson<Map>(Resources.Load<TextAsset>(resource.path).text));
            yield break;
        }
    }
}
