using UnityEngine;

/// <summary>
/// Sample animation script for an animator state machine.
/// </summary>
public class SitPosition : StateMachineBehaviour
{

}
