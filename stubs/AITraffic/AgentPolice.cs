// Stand-in for the AI traffic asset's AgentPolice (asset not available here): keeps its siren state and lights.
using UnityEngine;

public class AgentPolice : MonoBehaviour
{
    public bool sirenON;
    public GameObject[] sirenObjects = new GameObject[0];

    public void StopSiren()
    {
        sirenON = false;
        if (sirenObjects == null)
        {
            return;
        }
        foreach (GameObject obj in sirenObjects)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
}
