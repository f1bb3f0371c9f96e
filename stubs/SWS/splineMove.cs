// Stand-in for Simple Waypoint System's splineMove (asset not available here): moves the transform along the path's waypoints each frame.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public enum LoopType
        {
            none,
            loop,
            pingPong
        }

        public PathManager pathContainer;
        public LoopType loopType = LoopType.none;
        // True: walk from where the object stands to the first waypoint; false: start on it.
        public bool moveToPath;
        public float speed = 5f;

        private Vector3[] points;
        private int index;
        private int direction = 1;
        private bool moving;

        public void StartMove()
        {
            if (pathContainer == null)
            {
                return;
            }
            points = pathContainer.GetPathPoints();
            if (points.Length == 0)
            {
                moving = false;
                return;
            }
            index = 0;
            direction = 1;
            if (!moveToPath)
            {
                transform.position = points[0];
                index = points.Length > 1 ? 1 : 0;
            }
            moving = true;
        }

        void Update()
        {
            if (!moving || points == null || points.Length == 0)
            {
                return;
            }
            float step = speed * Time.deltaTime;
            // Bounded so a path whose points coincide cannot spin forever within one frame.
            for (int guard = 0; step > 0f && moving && guard <= points.Length * 2; guard++)
            {
                Vector3 target = points[index];
                Vector3 offset = target - transform.position;
                float dist = offset.magnitude;
                if (dist > step)
                {
                    transform.position += offset / dist * step;
                    if (offset.x != 0f || offset.z != 0f)
                    {
                        transform.rotation = Quaternion.LookRotation(new Vector3(offset.x, 0f, offset.z));
                    }
                    return;
                }
                transform.position = target;
                step -= dist;
                NextPoint();
            }
        }

        private void NextPoint()
        {
            int next = index + direction;
            if (next >= 0 && next < points.Length)
            {
                index = next;
                return;
            }
            switch (loopType)
            {
                case LoopType.loop:
                    index = 0;
                    break;
                case LoopType.pingPong:
                    direction = -direction;
                    index = points.Length > 1 ? index + direction : index;
                    break;
                default:
                    moving = false;
                    break;
            }
            if (points.Length <= 1)
            {
                moving = false;
            }
        }
    }
}
