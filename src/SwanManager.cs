/*
 * Shows swans one by one and hides those nobody is sitting on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

public class SwanManager : MonoBehaviour
{
    public static SwanManager Instance;
    [SerializeField] GameObject[] SwanS;
    void Awake()
    {
        Instance = this;
    }
    public void SwanShow()
    {
        // An active last swan stops a repeat show; while a show is running, the last swan is still
        // off.
        if (!SwanS[SwanS.GetLength(0)-1].activeSelf)
        {
            StartCoroutine(SwanShowBegin());
        }
    }
    IEnumerator SwanShowBegin()
    {
        // Swans are turned on in array order, 0.1 seconds apart.
        for (int i = 0; i < SwanS.GetLength(0); i++)
        {
            if (!SwanS[i].activeSelf)
            {
                SwanS[i].SetActive(true);
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield break;
    }
    public void SwanHide()
    {
        // An inactive first swan is taken to mean none are shown, and occupied swans stay active.
        if (SwanS[0].activeSelf)
        {
            for (int i = 0; i < SwanS.GetLength(0); i++)
            {
                if (SwanS[i].activeSelf)
                {
                    if (!SwanS[i].GetComponent<SitObject>().isSitting())
                    {
                        SwanS[i].SetActive(false);
                    }
                }
            }
        }
    }
}
