/*
 * Moves this object through MovePoints in order at a fixed speed during FixedUpdate and can
 * optionally turn it to face the current target. To save work, the distance to the target is
 * checked only on every (SkipFrame + 1)th step. For example, with the default of 10, the check
 * runs every 11 steps. At the last point it either turns itself off or starts again from point
 * zero when Loop is set.
 */
using UnityEngine;

public class ObjectMovePoint : MonoBehaviour
{
    [SerializeField] Transform[] MovePoints;
    [SerializeField] int pnum;
    int scnt;
    [SerializeField] bool Loop;
    [SerializeField] bool LookAtNextPoint;
    [SerializeField] float speed = 1f;
    [SerializeField] int SkipFrame = 10;

    public void MoveStart()
    {
        // Only a route still at point zero can be started. After a route without looping ends,
        // pnum stays at the array length, so later calls return early.
        if (pnum > 0)
        {
            return;
        }
        scnt = 0;
        pnum = 0;
        enabled = true;
    }

    private void FixedUpdate()
    {

        transform.position = Vector3.MoveTowards(transform.position, MovePoints[pnum].position, speed * Time.deltaTime);

        if (LookAtNextPoint)
        {
            var directionVector = MovePoints[pnum].position - transform.position;
            if (directionVector != Vector3.zero)
            {
                // The maximum turn per step is speed / 20 radians per second. At speed 1, that is
                // 0.05 rad/s.
                var newForward = Vector3.RotateTowards(transform.forward, directionVector, speed / 20f * Time.deltaTime, 0.0f);
                transform.rotation = Quaternion.LookRotation(newForward);
            }
        }

        if (scnt == SkipFrame)
        {
            float distanceSqr = (transform.position - MovePoints[pnum].position).sqrMagnitude;
            // A squared distance of 0.05 means the object counts as arrived within about 0.22
            // units.
            if (distanceSqr < 0.05f)
            {
                pnum++;
                if (MovePoints.GetLength(0) <= pnum)
                {
                    if (!Loop)
                    {
                        enabled = false;
                    }
                    else
                    {
                        pnum = 0;
                    }
                }
            }
            scnt = 0;
        }
        else
        {
            scnt += 1;
        }
    }
}
