using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEDEX.Map
{
    /// <summary>
    /// A smooth surface from start over extremum to end, level at those three points so that
    /// neighbouring hills join, filled down to groundHeight below its lowest point.
    /// </summary>
    public class Hill : MonoBehaviour
    {
        public void Make(Vector3d start, Vector3d extremum, Vector3d end, float groundHeight, int smoothing)
        {
            var surface = new List<Vector3d>();
            AddSlope(surface, start, extremum, smoothing);
            AddSlope(surface, extremum, end, smoothing);
            surface.Add(end);
            float ground = (float)(Math.Min(start.y, Math.Min(extremum.y, end.y)) - groundHeight);

            // Each surface point with the ground point under it; two triangles between neighbours.
            var vertices = new Vector3[surface.Count * 2];
            var triangles = new List<int>();
            var points = new Vector2[surface.Count + 2];
            for (int i = 0; i < surface.Count; i++)
            {
                float x = (float)surface[i].x;
                vertices[2 * i] = new Vector3(x, (float)surface[i].y, 0);
                vertices[2 * i + 1] = new Vector3(x, ground, 0);
                points[i] = new Vector2(x, (float)surface[i].y);
                if (i > 0)
                {
                    triangles.AddRange(new[] { 2 * i - 2, 2 * i, 2 * i - 1, 2 * i - 1, 2 * i, 2 * i + 1 });
                }
            }
            points[surface.Count] = new Vector2((float)end.x, ground);
            points[surface.Count + 1] = new Vector2((float)start.x, ground);

            GetComponent<MeshFilter>().mesh = new Mesh { vertices = vertices, triangles = triangles.ToArray() };
            GetComponent<PolygonCollider2D>().points = points;
        }

        /// <summary>
        /// A half cosine from one point to the next, without the last: its slope is zero at both.
        /// </summary>
        private static void AddSlope(List<Vector3d> surface, Vector3d from, Vector3d to, int segments)
        {
            for (int i = 0; i < segments; i++)
            {
                double t = (double)i / segments;
                surface.Add(new Vector3d(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * (1 - Math.Cos(Math.PI * t)) / 2, 0));
            }
        }
    }
}
