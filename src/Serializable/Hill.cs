using UnityEngine;

namespace RALNEDEX.Serializable
{
    /// <summary>
    /// A hill of a map's file: its position on the map, and its start, top and end relative to it.
    /// </summary>
    [System.Serializable]
    public class Hill
    {
        public Point position;
        public Point start;
        public Point extremum;
        public Point end;
        public float groundHeight;
        public int smoothing;
    }

    [System.Serializable]
    public class Point
    {
        public float x, y, z;

        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }

        public Vector3d ToVector3d()
        {
            return new Vector3d(x, y, z);
        }
    }
}
