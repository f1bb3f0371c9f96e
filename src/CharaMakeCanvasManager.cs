using UnityEngine;

/// <summary>
/// Tabs of the character maker (outfit, hair, eyes, glasses, accessory): one canvas shows at a
/// time, the camera eases to the body (outfit) or the face (the rest), and the item buttons show
/// the current character's items with an ad mark on each locked one. Only in scene "CharaMake";
/// elsewhere Instance is null.
/// </summary>
public class CharaMakeCanvasManager : MonoBehaviour
{
    private static CharaMakeCanvasManager instance;

    [SerializeField] private GameObject CanvasCloth;
    [SerializeField] private GameObject CanvasHair;
    [SerializeField] private GameObject CanvasEye;
    [SerializeField] private GameObject CanvasGlasses;
    [SerializeField] private GameObject CanvasAcce;

    // Item buttons by item number, and the ad mark on each; outfits and hair differ per character
    // (0 boy, 1 girl), glasses and accessories are shared.
    [System.Serializable]
    public class ItemButtons
    {
        public GameObject[] Buttons = new GameObject[0];
        public GameObject[] AdsMarks = new GameObject[0];
    }
    [SerializeField] private ItemButtons[] ClothButtons = new ItemButtons[2];
    [SerializeField] private ItemButtons[] HairButtons = new ItemButtons[2];
    [SerializeField] private ItemButtons GlassesButtons = new ItemButtons();
    [SerializeField] private ItemButtons AcceButtons = new ItemButtons();

    // Perk notes shown for some outfits.
    public GameObject Setumei_SpecialAttack;
    public GameObject Setumei_NoWeapons;
    public GameObject Setumei_AttackPower;
    public GameObject Setumei_JumpPower;
    public GameObject Setumei_MoveSpeed;
    public GameObject Setumei_PistolUp;

    public static CharaMakeCanvasManager Instance
    {
        get
        {
            // No error when missing: callers test for null outside the maker.
            if (instance == null)
            {
                instance = FindObjectOfType<CharaMakeCanvasManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void ShowCanvas(GameObject canvas)
    {
        GameObject[] all = { CanvasCloth, CanvasHair, CanvasEye, CanvasGlasses, CanvasAcce };
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] != null)
            {
                all[i].SetActive(all[i] == canvas);
            }
        }
    }

    static int CharaNum()
    {
        return CharaMakeManager.Instance != null ? CharaMakeManager.Instance.CharaNum : 0;
    }

    public void ShowCloth()
    {
        ShowCanvas(CanvasCloth);
        ButtonRefresh("Cloth", CharaNum());
        CharaMakeManager cm = CharaMakeManager.Instance;
        if (cm != null)
        {
            cm.CameraTargetToBody();
            // Colour panel or pattern button, and the perk notes of the current outfit.
            cm.ClothColorWindowRedraw();
        }
    }

    public void ShowHair()
    {
        ShowCanvas(CanvasHair);
        ButtonRefresh("Hair", CharaNum());
        CharaMakeManager cm = CharaMakeManager.Instance;
        if (cm != null)
        {
            cm.CameraTargetToFace();
            cm.AbilitySetumeiReset();
            cm.EditingMaterialSetHair(true);
        }
    }

    public void ShowEye()
    {
        ShowCanvas(CanvasEye);
        CharaMakeManager cm = CharaMakeManager.Instance;
        if (cm != null)
        {
            cm.CameraTargetToFace();
            cm.AbilitySetumeiReset();
            cm.ShowColor(false);
            cm.EditingMaterialSetEye();
        }
    }

    public void ShowGlasses()
    {
        ShowCanvas(CanvasGlasses);
        ButtonRefresh("Glasses", CharaNum());
        CharaMakeManager cm = CharaMakeManager.Instance;
        if (cm != null)
        {
            cm.CameraTargetToFace();
            cm.AbilitySetumeiReset();
            cm.CheckGlassesMate();
        }
    }

    public void ShowAcce()
    {
        ShowCanvas(CanvasAcce);
        ButtonRefresh("Acce", CharaNum());
        CharaMakeManager cm = CharaMakeManager.Instance;
        if (cm != null)
        {
            cm.CameraTargetToFace();
            cm.AbilitySetumeiReset();
            cm.CheckAcceMate();
        }
    }

    public bool isActiveCanvasCloth()
    {
        return CanvasCloth != null && CanvasCloth.activeSelf;
    }

    public bool isActiveCanvasHair()
    {
        return CanvasHair != null && CanvasHair.activeSelf;
    }

    public bool isActiveCanvasGlasses()
    {
        return CanvasGlasses != null && CanvasGlasses.activeSelf;
    }

    public bool isActiveCanvasAcce()
    {
        return CanvasAcce != null && CanvasAcce.activeSelf;
    }

    ItemButtons GetButtons(string kind, int cnum)
    {
        switch (kind)
        {
            case "Cloth":
                return cnum >= 0 && cnum < ClothButtons.Length ? ClothButtons[cnum] : null;
            case "Hair":
                return cnum >= 0 && cnum < HairButtons.Length ? HairButtons[cnum] : null;
            case "Glasses":
                return GlassesButtons;
            case "Acce":
                return AcceButtons;
        }
        Debug.LogWarning("CharaMakeCanvasManager: unknown kind " + kind);
        return null;
    }

    /// <summary>
    /// Shows the item buttons of character cnum for the kind (hiding the other character's set
    /// for outfits and hair), then refreshes their ad marks.
    /// </summary>
    public void ButtonRefresh(string kind, int cnum)
    {
        if (kind == "Cloth" || kind == "Hair")
        {
            ItemButtons[] sets = kind == "Cloth" ? ClothButtons : HairButtons;
            for (int c = 0; c < sets.Length; c++)
            {
                if (c != cnum && sets[c] != null)
                {
                    SetAll(sets[c].Buttons, false);
                }
            }
        }
        ItemButtons set = GetButtons(kind, cnum);
        if (set != null)
        {
            SetAll(set.Buttons, true);
        }
        BUttonAdsMarkRefresh(kind, cnum);
    }

    // Each item's ad mark shows while the item is locked for the character being edited.
    public void BUttonAdsMarkRefresh(string kind, int cnum)
    {
        ItemButtons set = GetButtons(kind, cnum);
        CharaMakeManager cm = CharaMakeManager.Instance;
        if (set == null || cm == null)
        {
            return;
        }
        for (int i = 0; i < set.AdsMarks.Length; i++)
        {
            if (set.AdsMarks[i] == null) continue;
            bool locked = false;
            switch (kind)
            {
                case "Cloth": locked = cm.GetisLockCloth(i); break;
                case "Hair": locked = cm.GetisLockHair(i); break;
                case "Glasses": locked = cm.GetisLockGlasses(i); break;
                case "Acce": locked = cm.GetisLockAcce(i); break;
            }
            set.AdsMarks[i].SetActive(locked);
        }
    }

    static void SetAll(GameObject[] objs, bool bl)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                objs[i].SetActive(bl);
            }
        }
    }
}
