/*
 * Single scene-persistent instance that collects GameObjects through AddDestroyObj and destroys
 * them together in DestoryAll, then empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyManager : MonoBehaviour
{
    static DestroyManager instance;
    [SerializeField] List<GameObject> DestroyObj = new List<GameObject>();

    public static DestroyManager Instance
    {
        get
        {
            // Finds the instance in the scene the first time it is needed, logs an error if there
            // is none, and returns null in that case.
            if (instance == null)
            {
                instance = (DestroyManager)FindObjectOfType(typeof(DestroyManager));
                if (instance == null)
                {
                    Debug.LogError(typeof(DestroyManager) + "is nothing");
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        // Any second copy destroys its own GameObject, so only the found instance survives scene
        // loads.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    //３つが被った時Destoryが重なった不具合のため移し替え
    public void AddDestroyObj(GameObject obj)
    {
        DestroyObj.Add(obj);
    }

    public void DestoryAll()
    {
        for (int i = 0; i < DestroyObj.Count; i++)
        {
            // Entries whose objects are already destroyed compare equal to null in Unity and are
            // skipped.
            if (DestroyObj[i] != null)
            {
                Destroy(DestroyObj[i]);
            }
        }

        DestroyObj.Clear();
    }
}
