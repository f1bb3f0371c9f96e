/*
 * Drives an overhead map view. Show toggles the map camera and its canvas, and when opening it
 * places the camera above the current character, then lays out one marker per enemy and per lover
 * of that character. Marker objects are pooled in two lists: each refresh instantiates the
 * shortfall and destroys the surplus, so the lists match the current counts. Character, enemy and
 * lover data all come from SystemManager.Instance, indexed by m_CharaNum.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    public static MapCamera Instance;

    [SerializeField] private GameObject MarkEnemy;

    [SerializeField] private GameObject MarkGreen;

    [SerializeField] private GameObject MarkHeart;

    [SerializeField] private Transform MarkParent;

    [SerializeField] private GameObject MapCanvas;

    /// <summary>
    /// Pooled marker objects, parented under MarkParent, that persist between showings of the map.
    /// </summary>
    private List<GameObject> MarkEnemys = new List<GameObject>();

    private List<GameObject> MarkLovers = new List<GameObject>();

    /// <summary>
    /// Shared target count: EnemyPosMake sets it first and LoverPosMake overwrites it, so it holds
    /// the lover count after Show.
    /// </summary>
    private int MakeMax;

    private int Frame;

    private void Awake()
    {
        // Instance is assigned before the object deactivates itself, so other code can still reach
        // Show while the map is hidden.
        Instance = this;

        gameObject.SetActive(false);

        MapCanvas.SetActive(false);
    }

    /// <summary>
    /// true opens the map and hides the controls canvas; false closes the map, shows the controls
    /// again and sets Time.timeScale back to 1.
    /// </summary>
    public void Show(bool bl)
    {
        SystemManager.Instance.SousaCanvasActive(!bl);

        this.gameObject.SetActive(bl);

        MapCanvas.SetActive(bl);

        if (bl)
        {
            SystemManager.Instance.BattleCheckBGM();
            // The camera is positioned before the markers are refreshed, in the order camera,
            // enemies, lovers.
            CameraPosRefresh();
            EnemyPosMake();
            LoverPosMake();
            Frame = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void CameraPosRefresh()
    {
        // The camera sits 100 units above the character. The green marker sits 90 units above it
        // and copies the character's rotation.
        this.transform.position = SystemManager.Instance.m_Character.transform.position + new Vector3(0, 100f, 0);

        MarkGreen.transform.SetPositionAndRotation(SystemManager.Instance.m_Character.transform.position + new Vector3(0, 90f, 0), SystemManager.Instance.m_Character.transform.rotation);
    }

    /// <summary>
    /// Sizes the enemy marker pool to the current character's BattleObj list and places each marker
    /// 50 units above its enemy.
    /// </summary>
    public void EnemyPosMake()
    {
        int charaNum = SystemManager.Instance.m_CharaNum;

        int count = SystemManager.Instance.BattleObj[charaNum].List.Count;

        MakeMax = count;
        // Grows the pool, e.g. 2 markers and 5 enemies instantiate 3 more.
        if (MarkEnemys.Count < MakeMax)
        {
            int addCount = MakeMax - MarkEnemys.Count;
            for (int i = 0; i < addCount; i++)
            {
                MarkEnemys.Add(Instantiate(MarkEnemy, MarkParent));
            }
        }

        for (int i = 0; i < MarkEnemys.Count; i++)
        {
            // Trims surplus markers. With 5 markers and 3 enemies: at i=3 the marker is removed
            // and i drops to 2, the loop returns to i=3 and removes the next marker, and the loop
            // ends with 3 markers.
            if (MakeMax <= i)
            {
                Destroy(MarkEnemys[i]);
                MarkEnemys.RemoveAt(i);
                i--;
            }
            else
            {
                MarkEnemys[i].transform.position = SystemManager.Instance.BattleObj[charaNum].List[i].transform.position + new Vector3(0, 50f, 0);
                // Every marker gets the same fixed rotation of 180 degrees around Y, whatever its
                // enemy's facing.
                MarkEnemys[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
            }
        }
    }

    /// <summary>
    /// Same pool refresh as EnemyPosMake, but with heart markers over the current character's
    /// LoverObj list.
    /// </summary>
    public void LoverPosMake()
    {
        // The lover index moves in step with i, because removals only happen once i reaches MakeMax.
        int lover = 0;

        int count = SystemManager.Instance.LoverObj[SystemManager.Instance.m_CharaNum].List.Count;

        MakeMax = count;

        if (MarkLovers.Count < MakeMax)
        {
            int addCount = MakeMax - MarkLovers.Count;
            for (int i = 0; i < addCount; i++)
            {
                MarkLovers.Add(Instantiate(MarkHeart, MarkParent));
            }
        }

        for (int i = 0; i < MarkLovers.Count; i++)
        {
            if (MakeMax <= i)
            {
                Destroy(MarkLovers[i]);
                MarkLovers.RemoveAt(i);
                i--;
            }
            else
            {
                MarkLovers[i].transform.position = SystemManager.Instance.LoverObj[SystemManager.Instance.m_CharaNum].List[lover].transform.position + new Vector3(0, 50f, 0);
                MarkLovers[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
                lover++;
            }
        }
    }
}
