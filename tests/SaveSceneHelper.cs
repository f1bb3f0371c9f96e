/*
 * Builds a fresh copy of the Game scene's objects on each LoadScene("Game") call, through the
 * SceneManager.SceneBuilder hook set in the constructor, and exposes them as fields for the tests.
 * The item assets are field initializers, so they belong to the SaveScene instance and survive
 * reloads, which lets a test compare a loaded item with the one it saved. Build wires the system
 * manager to two characters, the settings panels and their toggles, the save button, trophies,
 * money and pickup groups, the weapon and item managers, and an empty student roster with five
 * clerks.
 */
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static TestScene;

/// <summary>
/// The game scene's objects that saving and loading touch, built as the scene holds them each time
/// the scene "Game" loads; the assets (item types, shop items) are made once, as assets outlive scenes.
/// </summary>
public class SaveScene
{
    /// <summary>
    /// These are created per SaveScene rather than per load, so the WeaponManager in every rebuilt
    /// scene refers to the same pistol and bullet types the inventory was filled with.
    /// </summary>
    public readonly ItemType Pistol = Asset<PrimaryItemType>("Pistol"), PistolBullet = Asset<ConsumableItemType>("PistolBullet");
    public readonly ItemSub Charm = Asset<ItemSub>("CharmRecover");
    public SystemManager Sys;
    public GameObject[] Charas, Moneys, Pickups;
    public GameObject Clerk;
    public ButtonSetting SaveButton;
    public SystemSettingManager Settings;
    public Toggle CarInsult;
    public Text Banner;

    public SaveScene()
    {
        // Kept from the title scene (DontDestroyOnLoad).
        new GameObject("SettingManager").AddComponent<SettingManager>();
        new GameObject("LoadGameManager").AddComponent<LoadGameManager>();
        // The charm's display name is what the tests read back after saving and loading.
        Charm.Name = "お守り";
        // Any other scene name builds nothing, and each new SaveScene replaces the hook, so the
        // last one created owns scene loading.
        SceneManager.SceneBuilder = name => { if (name == "Game") Build(); };
    }

    static T Asset<T>(string name) where T : ScriptableObject
    {
        // ScriptableObject instances are made with CreateInstance rather than new, and the name is
        // the only thing the tests set.
        T a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    static GameObject Obj(string name, GameObject parent = null)
    {
        // Each object gets a RectTransform, and parenting with worldPositionStays false keeps its
        // local placement under the parent.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject[] Objs(string name, int n)
    {
        // Returns unparented objects named name0 to name(n-1); Build uses it for the three money
        // objects, the three pickups and the five clerks.
        GameObject[] a = new GameObject[n];
        for (int i = 0; i < n; i++) a[i] = Obj(name + i);
        return a;
    }

    static Text Text(string name, GameObject parent) { return Obj(name, parent).AddComponent<Text>(); }
    static Toggle Toggle(string name, GameObject parent) { return Obj(name, parent).AddComponent<Toggle>(); }

    // A settings toggle that calls its ToggleSetting handler when the player flips it.
    static Toggle Toggle(string name, GameObject parent, System.Action<ToggleSetting> handler)
    {
        Toggle t = Toggle(name, parent);
        ToggleSetting ts = t.gameObject.AddComponent<ToggleSetting>();
        // The listener ignores the new bool and passes the handler the ToggleSetting that sits on
        // the same object.
        t.onValueChanged.AddListener(_ => handler(ts));
        return t;
    }

    void Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // Gives the sound manager one button clip and the localizer an empty table for each named
        // word list.
        Set(new GameObject("SoundManager").AddComponent<SoundManager>(), "seClips", new[] { new AudioClip("se_button_enter") });
        Localize loc = new GameObject("Localize").AddComponent<Localize>();
        foreach (string t in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" }) Set(loc, t, new Localize.Word[0]);
        GameObject canvas = Obj("Canvas");

        Sys = new GameObject("SystemManager").AddComponent<SystemManager>();
        Sys.MessageWindow = Obj("MessageWindow", canvas);
        Sys.MessageText = Text("MessageText", Sys.MessageWindow);
        Sys.CF2_LookJoyStick = Obj("CF2_LookJoyStick", canvas);
        Charas = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Index 0 is the boy, with ID 1 and the Player tag, and index 1 is the girl, with ID
            // 2; the save keys follow these IDs.
            Charas[i] = new GameObject(i == 0 ? "Boy" : "Girl") { tag = i == 0 ? "Player" : "Character 1" };
            CharacterStatus cs = Charas[i].AddComponent<CharacterStatus>();
            cs.ID = i + 1;
            cs.Name = i == 0 ? "Taro" : "Hanako";
            cs.HandRtrm = new GameObject("HandR").transform;
            cs.HandRtrm.SetParent(Charas[i].transform, false);
            Charas[i].AddComponent<Opsive.ThirdPersonController.Wrappers.Inventory>();
            Charas[i].AddComponent<Opsive.ThirdPersonController.Wrappers.Abilities.PickupItem>();
            Sys.ChangeCharacter[i] = Charas[i];
        }
        // The boy is the character in control.
        Sys.m_Character = Charas[0];

        new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
        GameObject system = Obj("CanvasSystemSetting", canvas);
        Settings = new GameObject("SystemSettingManager").AddComponent<SystemSettingManager>();
        Settings.farCliptext = Text("FarClipText", system);
        Settings.LookJoyStickToggle = Toggle("LookJoyStickToggle", system, ts => ts.OnToggleViewJoyStickON());
        Settings.FriendlyFireToggle = Toggle("FriendlyFireToggle", system, ts => ts.OnToggleFriendlyFireON());
        Settings.EventNoticeToggle = Toggle("EventNoticeToggle", system, ts => ts.OnToggleEventNotice());
        Settings.WeaponColorChangeToggle = Toggle("WeaponColorToggle", system, ts => ts.WeaponColorChange());
        // ZZZToggle gets no handler, so flipping it calls nothing.
        Settings.ZZZToggle = Toggle("ZZZToggle", system);
        Settings.CameraSpeedX = Text("CameraSpeedX", system);
        Settings.CameraSpeedY = Text("CameraSpeedY", system);
        CanvasGameSettingManager game = Obj("CanvasGameSetting", canvas).AddComponent<CanvasGameSettingManager>();
        // The car-language toggle sits on the game-settings canvas, apart from the system
        // settings, and is exposed separately as CarInsult.
        CarInsult = game.CarInsultToggle = Toggle("CarInsultToggle", game.gameObject, ts => ts.ViolentLanguageAtCar());
        GameObject massage = Obj("CanvasSystemMassage", canvas);
        // The banner is the message canvas's child Text, which the tests read to follow the save's
        // progress.
        Banner = Text("Text", massage);
        massage.AddComponent<CanvasSystemMassageManager>();
        SaveButton = Obj("ButtonSave", system).AddComponent<ButtonSetting>();

        TrophyManager trophies = new GameObject("TrophyManager").AddComponent<TrophyManager>();
        // Order matters here: the tests clear index 0 and expect Event_Ga to be cleared and
        // Car230kmh not.
        trophies.trophys = new[] { new Trophy { tID = Trophy.ID.Event_Ga }, new Trophy { tID = Trophy.ID.Car230kmh } };
        Moneys = Objs("Money", 3);
        // The save's money and pickup flags are indexed like these arrays, so index 1 of Moneys is
        // flag 1.
        Set(new GameObject("MoneyActiveManager").AddComponent<MoneyActiveManager>(), "Moneys", Moneys);
        Pickups = Objs("Pickup", 3);
        Set(new GameObject("PickupItemActiveManager").AddComponent<PickupItemActiveManager>(), "Items", Pickups);

        WeaponManager weapons = new GameObject("WeaponManager").AddComponent<WeaponManager>();
        weapons.Pistol = Pistol;
        weapons.PistolBullet = PistolBullet;
        weapons.WeaponTest = Obj("WeaponTest");
        weapons.WeaponTest.SetActive(false);
        new GameObject("ItemManager").AddComponent<ItemManager>().itemsubs = new[] { Charm };
        new GameObject("MaterialManager").AddComponent<MaterialManager>();

        StudentManager students = new GameObject("StudentManager").AddComponent<StudentManager>();
        // Each of the six classes gets an empty student list and seven empty AI slots.
        foreach (string cls in new[] { "1_1", "1_2", "2_1", "2_2", "3_1", "3_2" })
        {
            Set(students, "Students" + cls, new GameObject[0]);
            Set(students, "AISet" + cls, new CharacterAI_Set[7]);
        }
        students.Clerks = Objs("Clerk", 5);
        // The tests watch this last clerk: it is active when a gun is owned and inactive
        // otherwise.
        Clerk = students.Clerks[4];
    }
}
