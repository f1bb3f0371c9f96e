using UnityEngine;

/// <summary>
/// Café dishes and gym props. GetObj puts the dish of a bought menu item on the player's table;
/// WarpDanbelKickBoxing puts the dumbbells and kick-boxing props back on their spots.
/// </summary>
public class DeskObjManager : MonoBehaviour
{
    public enum Type
    {
        Curry, Napori, Pizza, Hamburg, ShortCake, CheeseCake, Macaron,
        ColaGlass, MeronSodaGlass, OrangeJuiceGlass, CoffeeCup, CafelatteCup, CaptinoCup, TeaCup
    }

    [System.Serializable]
    public class DeskObj
    {
        public Type type;
        public GameObject prefab;
        // Place on the table, in the seat's local space.
        public Vector3 offset = new Vector3(0f, 0.75f, 0.45f);
    }

    private static DeskObjManager instance;

    [SerializeField] private DeskObj[] DeskObjs = new DeskObj[0];
    [SerializeField] private Transform[] DanbelKickBoxingObjs = new Transform[0];
    [SerializeField] private Transform[] DanbelKickBoxingPoints = new Transform[0];

    public static DeskObjManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DeskObjManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(DeskObjManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Makes the dish of the type under the given seat (the dish carries its own EatTrigger). A
    /// type with no prefab logs and makes nothing.
    /// </summary>
    public GameObject GetObj(Transform seat, Type type)
    {
        DeskObj entry = null;
        for (int i = 0; i < DeskObjs.Length; i++)
        {
            if (DeskObjs[i] != null && DeskObjs[i].type == type && DeskObjs[i].prefab != null)
            {
                entry = DeskObjs[i];
                break;
            }
        }
        if (entry == null || seat == null)
        {
            Debug.LogWarning("DeskObjManager: no dish for " + type);
            return null;
        }
        GameObject dish = Instantiate(entry.prefab, seat.TransformPoint(entry.offset), seat.rotation);
        dish.transform.SetParent(seat, true);
        dish.name = entry.prefab.name;
        dish.SetActive(true);
        return dish;
    }

    public void WarpDanbelKickBoxing()
    {
        int count = Mathf.Min(DanbelKickBoxingObjs.Length, DanbelKickBoxingPoints.Length);
        for (int i = 0; i < count; i++)
        {
            Transform prop = DanbelKickBoxingObjs[i];
            Transform point = DanbelKickBoxingPoints[i];
            if (prop == null || point == null)
            {
                continue;
            }
            prop.SetPositionAndRotation(point.position, point.rotation);
            // Props knocked around keep no motion after the warp.
            Rigidbody rb = prop.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }
        }
    }
}
