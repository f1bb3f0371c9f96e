/*
 * Sends this object along the Bezier path on the object named "SchoolIN1" at speed 3, once and
 * without looping; Start must have cached the splineMove first.
 */
using UnityEngine;

public class MobWayPointSearch : MonoBehaviour
{
    GameObject m_Character;
    SWS.splineMove m_splineMove;
    // Start is called before the first frame update
    void Start()
    {
        m_splineMove = GetComponent<SWS.splineMove>();
    }

    public void NextWayPoint()
    {
        // The path is looked up by object name on every call.
        m_splineMove.pathContainer = GameObject.Find("SchoolIN1").GetComponent<SWS.BezierPathManager>();
        m_splineMove.loopType = SWS.splineMove.LoopType.none;
        m_splineMove.moveToPath = true;
        m_splineMove.speed = 3.0f;
        m_splineMove.StartMove();
    }
}
