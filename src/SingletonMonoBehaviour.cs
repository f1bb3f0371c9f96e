/**
 * MonoBehaviourのシングルトン化をする基底クラス
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviourWithInit where T : MonoBehaviourWithInit
{
    /// <summary>
    /// Found on the first Instance read and kept; the lookup runs again only when the reference
    /// compares as null.
    /// </summary>
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing");
                }
                else
                {
                    // Initialization runs right after the lookup, before the instance is returned.
                    _instance.InitIfNeeded();
                }
            }

            return _instance;
        }
    }

    // newされないよう，問題なければそのままawakeまで来たら入ってくることになる
    protected sealed override void Awake()
    {
        // The first Awake finds itself through Instance; a second component of type T only logs an
        // error and is kept.
        if (this == Instance)
        {
            return;
        }

        Debug.LogError(typeof(T) + " is duplicated");
    }
}
