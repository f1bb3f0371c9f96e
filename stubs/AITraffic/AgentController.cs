// Stand-in for the AI traffic asset's AgentController (asset not available here): keeps the target it chases.
using UnityEngine;

public class AgentController : MonoBehaviour
{
    public Transform target;
}
