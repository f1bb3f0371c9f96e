// Stand-in for Simple Waypoint System's PathManager and BezierPathManager (asset not available here): a path through waypoint Transforms.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];

        // World positions of the waypoints; without assigned waypoints the children are the path, in order.
        public Vector3[] GetPathPoints()
        {
            List<Vector3> points = new List<Vector3>();
            if (waypoints != null && waypoints.Length > 0)
            {
                foreach (Transform t in waypoints)
                {
                    if (t != null)
                    {
                        points.Add(t.position);
                    }
                }
            }
            else
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    points.Add(transform.GetChild(i).position);
                }
            }
            return points.ToArray();
        }
    }

    public class BezierPathManager : PathManager
    {
    }
}
