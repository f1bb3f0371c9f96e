/*
 * Keeps itself in the static Instance field and, in Awake, replaces Characters with a new ten-slot
 * array, so any entries set in the inspector are dropped.
 */
using UnityEngine;


public class CharaMakeTPCManager : MonoBehaviour {
	//インスタンス
	public static CharaMakeTPCManager Instance;

	//プレハブデータ
	public GameObject[] Characters;

    [SerializeField] private Material SkirtMate;
    [SerializeField] private Texture Skirt_iOSTexture;

    void Awake()
	{

		Instance = this;

		Characters = new GameObject[10];	// TPC人数
        }

    void Start()
    {
    }
}
