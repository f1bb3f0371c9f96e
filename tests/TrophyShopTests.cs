using System;
using System.Linq;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SitAbility = Opsive.ThirdPersonController.Wrappers.Abilities.Sit;

/// <summary>Trophies, shops and money, and the sushi shop.</summary>
public class TrophyShopTests : TestScene
{
    // ---- the game scene's part that these jobs use ----

    static GameObject Go(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Ui<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();

    /// <summary>A panel of choice rows (row k presses k), as SentakusiCommandManager fills it.</summary>
    static SentakusiCommandManager Choices(string name, int rows)
    {
        // The panel is filled while still inactive, so its Awake sees Rows and RowTexts already
        // set.
        SentakusiCommandManager scm = Make<SentakusiCommandManager>(name);
        GameObject[] row = new GameObject[rows];
        Text[] texts = new Text[rows];
        for (int i = 0; i < rows; i++)
        {
            // Row k is stored at index k - 1; Press relies on that.
            row[i] = Go("Row" + (i + 1), scm.transform);
            row[i].AddComponent<ButtonSentakuSi>();
            texts[i] = Ui<Text>("Text", row[i].transform);
        }
        Set(scm, "TitleText", Ui<Text>("Title", scm.transform));
        Set(scm, "Rows", row);
        Set(scm, "RowTexts", texts);
        return scm;
    }

    static string[] Shown(SentakusiCommandManager panel)
    {
        // Only rows active in the hierarchy count, so rows the manager hid for unused choices are
        // left out.
        return ((GameObject[])Get(panel, "Rows")).Where(r => r.activeInHierarchy).Select(r => r.GetComponentInChildren<Text>().text).ToArray();
    }

    static void Press(SentakusiCommandManager panel, int k)
    {
        GameObject row = ((GameObject[])Get(panel, "Rows"))[k - 1];
        // Fails if the row is hidden, so a test can only press a choice the player could see.
        Assert.True(row.activeInHierarchy);
        row.GetComponent<ButtonSentakuSi>().OnSentakuPress(k);
    }

    static bool Played(string se) => SoundManager.Instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip != null && a.clip.name == se);

    /// <summary>
    /// The speech bubble's Text is taken to be the last Text under the speaker, including inactive
    /// ones.
    /// </summary>
    static string Bubble(GameObject speaker) => speaker.GetComponentsInChildren<Text>(true).Last().text;

    static Collider Body(GameObject c) => c.GetComponent<CapsuleCollider>();

    static SitObject Seat(string name, Vector3 pos, Transform parent = null)
    {
        SitObject seat = Go(name, parent).AddComponent<SitObject>();
        seat.transform.position = pos;
        return seat;
    }

    static void SitOn(GameObject chara, SitObject seat)
    {
        Sit sit = chara.GetComponent<Sit>();
        sit.m_SitObject = seat;
        // Sitting has to start through the controller; the assert fails if the ability refuses to
        // start.
        Assert.True(chara.GetComponent<RigidbodyCharacterController>().TryStartAbility(sit));
        Engine.Step();
    }

    static void StandUp(GameObject chara)
    {
        chara.GetComponent<Sit>().StopAbility();
        Engine.Step();
    }

    static GameObject Character(string name, int id, string tag = "Character 1")
    {
        GameObject c = Go(name);
        c.tag = tag;
        c.AddComponent<CapsuleCollider>();
        c.AddComponent<Rigidbody>();
        c.AddComponent<RigidbodyCharacterController>();
        c.AddComponent<CharacterStatus>().ID = id;
        c.AddComponent<Inventory>();
        c.AddComponent<SitAbility>();
        return c;
    }

    /// <summary>
    /// Builds the managers of the game scene (and the title's persistent ones) with the boy as the
    /// player, runs their Start, and returns the player.
    /// </summary>
    static GameObject Town(int money = 0, bool load = false)
    {
        // Every manager is created before the single Step below, so all their Start methods run in
        // the same frame and can find each other.
        Go("SettingManager").AddComponent<SettingManager>();
        Go("LoadGameManager").AddComponent<LoadGameManager>().LoadFlag = load;
        Localize loc = Make<Localize>("Localize");
        // Empty tables make every Localize lookup return its key, so banners and rows show raw IDs
        // such as "Event_Ga".
        foreach (string f in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" }) Set(loc, f, new Localize.Word[0]);
        loc.gameObject.SetActive(true);
        SoundManager snd = Make<SoundManager>("SoundManager");
        // These names are what Played looks for.
        Set(snd, "seClips", new[] { new AudioClip("bukimiC", 9f), new AudioClip("buis", 9f), new AudioClip("itemmodesem", 1f) });
        snd.gameObject.SetActive(true);
        Ui<Camera>("Main Camera").tag = "MainCamera";

        GameObject player = Character("Boy", 0, "Player");
        player.GetComponent<CharacterStatus>().Money = money;
        player.AddComponent<GenericAction>();
        player.AddComponent<Opsive.ThirdPersonController.Wrappers.Abilities.PickupItem>();
        GameObject girl = Character("Girl", 1);

        SystemManager sys = Make<SystemManager>("SystemManager");
        sys.m_Character = player;
        // The party array has five slots; only the first two hold characters.
        sys.ChangeCharacter = new[] { player, girl, null, null, null };
        sys.MessageWindow = Go("MessageWindow");
        sys.MessageText = Ui<Text>("MessageText", sys.MessageWindow.transform);
        sys.EventNoticeObj = Go("EventNotice");
        sys.EventNoticeText = Ui<Text>("EventNoticeText", sys.EventNoticeObj.transform);
        sys.SousaCanvas = Go("SousaCanvas");
        sys.CF2_ButtonBuy = Go("ButtonBuy");
        sys.ChatPrefab = Go("Chat");
        sys.ChatPrefab.SetActive(false);
        Ui<Text>("ChatText", sys.ChatPrefab.transform);
        // Six rows is the most choices these tests ask either panel to show.
        sys.SentakuCanvas = Choices("SentakuCanvas", 6).gameObject;
        sys.gameObject.SetActive(true);

        SentakusiCommandManager shop = Choices("CanvasShopping", 6);
        shop.gameObject.AddComponent<ShoppingSentakuManager>();
        shop.gameObject.SetActive(true);

        StudentManager sm = Make<StudentManager>("StudentManager");
        foreach (string c in new[] { "1_1", "1_2", "2_1", "2_2", "3_1", "3_2" })
        {
            Set(sm, "Students" + c, new GameObject[0]);
            Set(sm, "AISet" + c, new CharacterAI_Set[7]);
        }
        // Five clerks; the weapon shop test uses index 4.
        sm.Clerks = Enumerable.Range(0, 5).Select(i => Go("Clerk" + i)).ToArray();
        sm.gameObject.SetActive(true);

        SystemSettingManager ssm = Make<SystemSettingManager>("CanvasSystemSetting");
        foreach (string f in new[] { "LookJoyStickToggle", "FriendlyFireToggle", "EventNoticeToggle", "WeaponColorChangeToggle", "ZZZToggle" }) Set(ssm, f, Ui<Toggle>(f, ssm.transform));
        foreach (string f in new[] { "farCliptext", "CameraSpeedX", "CameraSpeedY" }) Set(ssm, f, Ui<Text>(f, ssm.transform));
        ssm.gameObject.SetActive(true);
        Ui<CanvasGameSettingManager>("CanvasGameSetting").CarInsultToggle = Ui<Toggle>("CarInsult");

        TrophyManager tm = Make<TrophyManager>("TrophyManager");
        // Skip(1) leaves the first value of Trophy.ID out of the list.
        tm.trophys = Enum.GetValues(typeof(Trophy.ID)).Cast<Trophy.ID>().Skip(1).Select(id => new Trophy { tID = id }).ToArray();
        tm.gameObject.SetActive(true);
        Ui<Text>("Text", Go("CanvasTrophyMessage").transform).transform.parent.gameObject.AddComponent<CanvasTrophyMessageManager>();
        Ui<Text>("Text", Go("CanvasSystemMessage").transform).transform.parent.gameObject.AddComponent<CanvasSystemMassageManager>();
        Go("SaveGameManager").AddComponent<SaveGameManager>();
        Engine.Step();
        return player;
    }

    static bool Cleared(Trophy.ID id) => TrophyManager.Instance.MissionCheck(id);

    /// <summary>A scene object with one component whose serialized field is set before it wakes.</summary>
    static T Placed<T>(string name, string field, object value) where T : Component
    {
        // The field is written before SetActive(true) so Awake and Start read it.
        T c = Make<T>(name);
        Set(c, field, value);
        c.gameObject.SetActive(true);
        return c;
    }

    static Trophy TrophyOf(Trophy.ID id) => TrophyManager.Instance.trophys.First(t => t.tID == id);

    // ---- 4. Trophies ----

    [Fact]
    public void ClearingATrophyShowsTheBannerPaysTheRewardOnceAndSavesBoth()
    {
        CharacterStatus boy = Town(100).GetComponent<CharacterStatus>();
        Text banner = CanvasTrophyMessageManager.Instance.textMes;

        TrophyManager.Instance.MissionClear(Trophy.ID.Event_Ga);

        Assert.True(banner.gameObject.activeInHierarchy);
        // The word table is empty, so the trophy's raw ID appears in the banner.
        Assert.Equal("Trophy Event_Ga ] Complete!", banner.text);
        Assert.True(Played("bukimiC"));
        // 100 starting money plus the 2000 reward for Event_Ga gives 2100.
        Assert.Equal(2100, boy.Money);
        Assert.Contains("+￥2000", SystemManager.Instance.MessageText.text);
        // Both the cleared flag and the new money are written to slot 0 straight away.
        Assert.True(ES3.Load<Trophy[]>("trophys_Slot0").Single(t => t.tID == Trophy.ID.Event_Ga).Clear);
        Assert.Equal(2100, ES3.Load<CharacterStatus>("CharacterStatus0_Slot0").Money);
        Assert.True(Cleared(Trophy.ID.Event_Ga));

        // The banner stays up for about three seconds.
        Engine.StepSeconds(3.1f);
        Assert.False(banner.gameObject.activeInHierarchy);
        // Clearing a trophy twice shows no banner and pays nothing.
        TrophyManager.Instance.MissionClear(Trophy.ID.Event_Ga);
        Assert.False(banner.gameObject.activeInHierarchy);
        Assert.Equal(2100, boy.Money);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RewardsFollowTheTrophyAndALoadRestoresTheSlotsTrophies()
    {
        CharacterStatus boy = Town().GetComponent<CharacterStatus>();
        foreach (Trophy.ID id in new[] { Trophy.ID.Jugyou_PC, Trophy.ID.Jugyou_Taiiku_Swim, Trophy.ID.Event_LostPerson, Trophy.ID.Event_Gaikotu, Trophy.ID.Event_Zou, Trophy.ID.Event_UFO, Trophy.ID.Car230kmh })
        {
            TrophyManager.Instance.MissionClear(id);
        }
        // Taken together, these seven trophies add 1 Intelligence, 5 LegStrength, 5 ArmStrength
        // and 3000 money.
        Assert.Equal(new[] { 1f, 5f, 5f }, new[] { boy.Intelligence, boy.LegStrength, boy.ArmStrength });
        Assert.Equal(3000, boy.Money);

        Engine.Reset();
        Town();
        // Slot 1 was never written, so loading it leaves Event_UFO uncleared.
        SaveGameManager.Instance.Slot = 1;
        TrophyManager.Instance.Load();
        Assert.False(Cleared(Trophy.ID.Event_UFO));
        SaveGameManager.Instance.Slot = 0;
        TrophyManager.Instance.Load();
        Assert.True(Cleared(Trophy.ID.Event_UFO));
        Assert.False(Cleared(Trophy.ID.Event_Ga));
        // The load also sets the SystemManager flag that goes with Car230kmh.
        Assert.True(SystemManager.Instance.TrophyCar230Clear);
    }

    [Fact]
    public void TrophyListChecksEarnedOnesHidesUnearnedSecretsAndSkippedRows()
    {
        Town();
        Set(Localize.Instance, "word", new[] { new Localize.Word { Key = "Suiro", Chinese = "水路" }, new Localize.Word { Key = "Event_UFO", Chinese = "UFO" } });
        Trophy[] list = TrophyManager.Instance.trophys;
        GameObject canvas = Go("CanvasTrophy");
        // One row more than there are trophies; the extra row must end up hidden.
        for (int i = 0; i <= list.Length; i++)
        {
            Transform r = Go("Row" + i, canvas.transform).transform;
            Ui<Text>("Name", r).gameObject.AddComponent<TrophyMissionNameGetScript>();
            Go("Check", r).AddComponent<TrophyMissionClearGetScript>();
        }
        canvas.AddComponent<CanvasTrophyManager>();
        TrophyOf(Trophy.ID.Event_UFO).Secret = true;
        TrophyOf(Trophy.ID.SuiroGaikotu).Secret = true;
        // Secret hides the name only until the trophy is earned; Skip hides the whole row.
        TrophyOf(Trophy.ID.ScrubCollect).Skip = true;
        TrophyManager.Instance.MissionClear(Trophy.ID.Suiro);
        TrophyManager.Instance.MissionClear(Trophy.ID.Event_UFO);
        Assert.False(canvas.activeSelf);
        Go("AdmobManager").AddComponent<AdmobManager>();
        Engine.Step();
        // The banner ad is shown so the next step can check that opening the list hides it.
        AdmobManager.Instance.AdmobBannerShow();

        Go("ButtonTrophy").AddComponent<ButtonSetting>().OnClickTrophy();

        Assert.True(canvas.activeSelf);
        Assert.False(((GoogleMobileAds.Api.BannerView)Get(AdmobManager.Instance, "bannerView")).isShowing);
        Assert.False(CanvasSystemMassageManager.Instance.gameObject.activeSelf);
        Func<Trophy.ID, Transform> row = id => canvas.transform.GetChild(Array.FindIndex(list, t => t.tID == id));
        Assert.Equal("水路", row(Trophy.ID.Suiro).Find("Name").GetComponent<Text>().text);
        Assert.True(row(Trophy.ID.Suiro).Find("Check").gameObject.activeSelf);
        Assert.Equal("UFO", row(Trophy.ID.Event_UFO).Find("Name").GetComponent<Text>().text);
        // Unearned secret trophies show this placeholder and not their name.
        Assert.Equal(" ? ? ? ", row(Trophy.ID.SuiroGaikotu).Find("Name").GetComponent<Text>().text);
        Assert.Equal("Event_Ga", row(Trophy.ID.Event_Ga).Find("Name").GetComponent<Text>().text);
        Assert.False(row(Trophy.ID.Event_Ga).Find("Check").gameObject.activeSelf);
        Assert.False(row(Trophy.ID.ScrubCollect).gameObject.activeSelf);
        Assert.False(canvas.transform.GetChild(list.Length).gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    static GameObject Teacher(string name, string aiTitle, Vector3 pos, bool seen)
    {
        GameObject t = Character(name, 112);
        t.transform.position = pos;
        t.AddComponent<CharacterAI>().AItitle = aiTitle;
        IsRendered r = Go("Body", t.transform).AddComponent<IsRendered>();
        t.GetComponent<CharacterStatus>().m_IsRendered = r;
        // Simulates the renderer coming into view, so IsRendered reports the teacher as seen.
        if (seen) Send(r, "OnBecameVisible", null);
        return t;
    }

    [Fact]
    public void SittingInClassWhileAVisibleTeacherTeachesClearsThatLesson()
    {
        GameObject boy = Town();
        // The bounds run from (5,0,70) to (45,10,110), so the boy at (30,5,80) is inside SchoolIn.
        SystemManager.Instance.PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.SchoolIn, Area = new Bounds(new Vector3(25, 5, 90), new Vector3(40, 10, 40)) } };
        // Only Kokugo is seen; Eigo teaches too but is off screen, so only Kokugo counts.
        StudentManager.Instance.Teacher_Kokugo = Teacher("Kokugo", "Teach Kokugo", new Vector3(30, 5.5f, 84), true);
        StudentManager.Instance.Teacher_Eigo = Teacher("Eigo", "Teach Eigo", new Vector3(20, 5.5f, 84), false);
        boy.transform.position = new Vector3(30, 5, 80);
        // Several frames pass so the SystemManager updates the player's place.
        Engine.Step(30);
        Assert.Equal(SystemManager.PlaceID.SchoolIn, SystemManager.Instance.m_CharaPlace);

        SitOn(boy, Seat("Desk", new Vector3(30, 5, 80)));

        Assert.True(Cleared(Trophy.ID.Jugyou_Kokugo));
        Assert.False(Cleared(Trophy.ID.Jugyou_Eigo));
        Assert.Equal(1f, boy.GetComponent<CharacterStatus>().Intelligence);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RideAndTortureSeatsCountOnlyForThePlayer()
    {
        GameObject boy = Town();
        GameObject npc = Character("Npc", 5);
        // The seat's object name picks the trophy.
        SitObject chair = Seat("GoumonDenkiIsu", new Vector3(50, 0, 50));
        // An NPC sitting in the same chair clears nothing.
        SitOn(npc, chair);
        Assert.False(Cleared(Trophy.ID.GoumonDenkiIsu));
        StandUp(npc);

        SitOn(boy, chair);
        Assert.True(Cleared(Trophy.ID.GoumonDenkiIsu));
        Assert.False(Cleared(Trophy.ID.Yuenchi_CoffeeCup));
        StandUp(boy);
        SitOn(boy, Seat("CupSeat", new Vector3(-110, 0, -150)));
        Assert.True(Cleared(Trophy.ID.Yuenchi_CoffeeCup));
        Assert.False(Cleared(Trophy.ID.Yuenchi_JetCoaster));
        StandUp(boy);
        SitOn(boy, Seat("jetcoaster_car2", new Vector3(-300, 10, -300)));
        Assert.True(Cleared(Trophy.ID.Yuenchi_JetCoaster));
        Assert.Empty(Engine.Exceptions);
    }

    static GameObject Athlete(GameObject boy)
    {
        boy.AddComponent<Fly>();
        boy.AddComponent<SegwayRide>();
        boy.AddComponent<Opsive.ThirdPersonController.Wrappers.Abilities.Ride>();
        boy.AddComponent<Opsive.ThirdPersonController.Integrations.EVP.DriveEdyVehicle>();
        boy.AddComponent<GenericAnime>();
        return boy;
    }

    [Fact]
    public void MarathonCountsFromHalfPastEightAndBalletStartsTheSpin()
    {
        GameObject boy = Athlete(Town());
        // The trigger reads the player's object name.
        boy.name = "Boy_Jaji";
        TrophyTrigger goal = Placed<TrophyTrigger>("MarathonGoal", "m_trophy", Trophy.ID.Jugyou_Taiiku_Marathon);
        TrophyTrigger stage = Placed<TrophyTrigger>("BalletStage", "m_trophy", Trophy.ID.Jugyou_Taiiku_Ballet);

        // 30000 s is 8:20, before the 8:30 start (30600 s = 8.5 * 3600), so nothing is cleared
        // yet.
        SystemManager.Instance.GameTime = 30000f;
        Send(goal, "OnTriggerEnter", Body(boy));
        Assert.False(Cleared(Trophy.ID.Jugyou_Taiiku_Marathon));
        SystemManager.Instance.GameTime = 30600f;
        Send(goal, "OnTriggerEnter", Body(boy));
        Assert.True(Cleared(Trophy.ID.Jugyou_Taiiku_Marathon));
        // Marathon adds 5 LegStrength, and Ballet adds another 5 to make 10.
        Assert.Equal(5f, boy.GetComponent<CharacterStatus>().LegStrength);

        boy.name = "Boy_Hakutyo";
        Send(stage, "OnTriggerEnter", Body(boy));
        Assert.True(Cleared(Trophy.ID.Jugyou_Taiiku_Ballet));
        GenericAnime spin = boy.GetComponent<GenericAnime>();
        Assert.True(spin.IsActive);
        Assert.Equal("DanceRotate", spin.StateName);
        Assert.Equal(10f, boy.GetComponent<CharacterStatus>().LegStrength);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GymRunTriggerIgnoresAFlyingPlayerAndOtherClothes()
    {
        GameObject boy = Athlete(Town());
        TaiikuRunTrophyTrigger pool = Placed<TaiikuRunTrophyTrigger>("Pool", "m_trophy", Trophy.ID.Jugyou_Taiiku_Swim);

        // With the plain name the pool does not count.
        Send(pool, "OnTriggerEnter", Body(boy));
        boy.name = "Boy_swimwear";
        // The swimwear name while flying still does not count.
        boy.GetComponent<Fly>().StartAbility();
        Send(pool, "OnTriggerEnter", Body(boy));
        Assert.False(Cleared(Trophy.ID.Jugyou_Taiiku_Swim));
        boy.GetComponent<Fly>().StopAbility();
        Send(pool, "OnTriggerEnter", Body(boy));
        Assert.True(Cleared(Trophy.ID.Jugyou_Taiiku_Swim));
        Assert.Empty(Engine.Exceptions);
    }

    static SuiroTukaTrigger[] Waterway()
    {
        Go("SuiroManager").AddComponent<SuiroManager>();
        return Enumerable.Range(1, 4).Select(n => Placed<SuiroTukaTrigger>("SuiroTuka" + n, "num", n)).ToArray();
    }

    [Fact]
    public void WaterwayClearsOnlyWhenAllFourGatesArePassedInOrderEitherWay()
    {
        GameObject boy = Town();
        SuiroTukaTrigger[] gate = Waterway();
        // A stray 4 between 2 and 3 does not reset progress; the 4 after 3 completes the run.
        foreach (int n in new[] { 1, 2, 4, 3 }) Send(gate[n - 1], "OnTriggerEnter", Body(boy));
        Assert.False(Cleared(Trophy.ID.Suiro));
        Send(gate[3], "OnTriggerEnter", Body(boy));
        Assert.True(Cleared(Trophy.ID.Suiro));

        Engine.Reset();
        boy = Town();
        gate = Waterway();
        // The gates also count in reverse, 4 down to 1.
        foreach (int n in new[] { 4, 3, 2 }) Send(gate[n - 1], "OnTriggerEnter", Body(boy));
        Assert.False(Cleared(Trophy.ID.Suiro));
        Send(gate[0], "OnTriggerEnter", Body(boy));
        Assert.True(Cleared(Trophy.ID.Suiro));
    }

    // ---- 5. Shops and money ----

    static ItemSub Item(string asset, string name, int price, ItemSub.Type type = ItemSub.Type.Item, int amount = 1)
    {
        ItemSub i = ScriptableObject.CreateInstance<ItemSub>();
        i.name = asset;
        i.Name = name;
        i.value = price;
        i.type = type;
        i.Amount = amount;
        return i;
    }

    static ItemType Gun<T>(string name, Inventory owner, int amount) where T : ItemType
    {
        T type = ScriptableObject.CreateInstance<T>();
        type.name = name;
        // Gives the owner amount units of a fresh item type so shop filters see it as held.
        owner.PickupItem(type.ID, amount, false, true);
        return type;
    }

    static GameObject Clerk(string name, string thanks)
    {
        GameObject c = Character(name, 146);
        c.AddComponent<ChatEvent>().str_Thankyou = thanks;
        return c;
    }

    static SentakusiCommandManager ShopList() => ShoppingSentakuManager.Instance.GetComponent<SentakusiCommandManager>();

    [Fact]
    public void BuyMenuPausesTimeListsAmmoOnlyForHeldGunsAndChargesForThePick()
    {
        GameObject boy = Town(400);
        SystemManager sys = SystemManager.Instance;
        Inventory inv = boy.GetComponent<Inventory>();
        Gun<PrimaryItemType>("Pistol", inv, 1);
        ItemType ammo = Gun<ConsumableItemType>("PistolBullet", inv, 12);
        GameObject clerk = Clerk("GunClerk", "毎度！");
        ShoppingTrigger zone = Make<ShoppingTrigger>("GunShop");
        zone.ShopCharacter = clerk;
        // Rocket Bullet stays off the list because no rocket launcher is held, while Onigiri and
        // Pistol Bullet are listed.
        zone.itemsub.AddRange(new[] { Item("Onigiri", "おにぎり", 150), Item("PistolBullet", "Pistol Bullet", 300, ItemSub.Type.Bullet, 30), Item("RocketBullet", "Rocket Bullet", 900, ItemSub.Type.Bullet, 2) });
        zone.gameObject.SetActive(true);
        SentakusiCommandManager list = ShopList();

        Send(zone, "OnTriggerEnter", Body(boy));
        Assert.True(sys.CF2_ButtonBuy.activeSelf);
        sys.ButtonBuy();
        Assert.Equal(new[] { "おにぎり ￥150", "Pistol Bullet ￥300" }, Shown(list));
        Assert.False(sys.SousaCanvas.activeSelf);
        // Game time must stay frozen while the buy menu is open.
        float clock = sys.GameTime;
        Engine.Step(5);
        Assert.Equal(clock, sys.GameTime);

        Press(list, 2);
        Engine.Step();
        // 400 - 300 = 100 money, and 12 + 30 = 42 rounds.
        Assert.Equal(100, boy.GetComponent<CharacterStatus>().Money);
        Assert.Equal(42, inv.GetItemCount(ammo, false));
        Assert.Contains("Pistol Bullet\n-￥300", sys.MessageText.text);
        Assert.Equal("毎度！", Bubble(clerk));
        // The list closes one frame after the purchase, not in the same frame.
        Engine.Step();
        Assert.False(list.gameObject.activeSelf);
        Assert.True(sys.SousaCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(5);
        Assert.True(sys.GameTime > clock);

        sys.ButtonBuy();
        Press(list, 1);
        Engine.Step(2);
        // At 100 money the 150 Onigiri is refused with the "not enough money" message; nothing is
        // charged and the list stays open.
        Assert.Contains("You dont have enough money", sys.MessageText.text);
        Assert.True(Played("buis"));
        Assert.Equal(100, boy.GetComponent<CharacterStatus>().Money);
        Assert.True(list.gameObject.activeSelf);
        sys.SettingBack();
        Send(zone, "OnTriggerExit", Body(boy));
        Assert.False(sys.CF2_ButtonBuy.activeSelf);
        Assert.Null(sys.m_ShoppingTrigger);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CharmsStartTheirBuffFullStacksAreNotChargedAndAnAmmoShopWithoutGunsStaysShut()
    {
        GameObject boy = Town(5000);
        CharacterStatus cs = boy.GetComponent<CharacterStatus>();
        SystemManager sys = SystemManager.Instance;
        GameObject clerk = Clerk("Miko", "ありがとう");
        ShoppingTrigger zone = Make<ShoppingTrigger>("Jinja");
        zone.ShopCharacter = clerk;
        zone.itemsub.AddRange(new[] { Item("Charm_DamageDown", "厄除け", 1000, ItemSub.Type.Charm), Item("Water", "水", 100, ItemSub.Type.Food, 60) });
        zone.gameObject.SetActive(true);
        Send(zone, "OnTriggerEnter", Body(boy));

        sys.ButtonBuy();
        Press(ShopList(), 1);
        Engine.Step(2);
        Assert.True(cs.IsCharm(CharacterStatus.CharmType.DamageDown));
        // A charm starts with 18000 on its timer.
        Assert.Equal(18000f, cs.CharmTime[(int)CharacterStatus.CharmType.DamageDown], 0);
        Assert.Equal(4000, cs.Money);
        // The second purchase of Water finds a full stack of 60, so it is neither charged nor
        // added: 4000 - 100 = 3900.
        for (int i = 0; i < 2; i++)
        {
            sys.ButtonBuy();
            Press(ShopList(), 2);
            Engine.Step(2);
        }
        Assert.Equal(3900, cs.Money);
        Assert.Equal(60, cs.items.Single().Amount);
        Assert.False(ShopList().gameObject.activeSelf);

        ShoppingTrigger gunShop = Make<ShoppingTrigger>("GunShop");
        gunShop.ShopCharacter = clerk;
        gunShop.itemsub.Add(Item("RocketBullet", "Rocket Bullet", 900, ItemSub.Type.Bullet, 2));
        gunShop.gameObject.SetActive(true);
        Send(gunShop, "OnTriggerEnter", Body(boy));
        sys.ButtonBuy();
        Engine.Step();
        // An ammo-only shop with no matching gun held never opens its list; the clerk explains
        // instead.
        Assert.False(ShopList().gameObject.activeSelf);
        Assert.Equal("装填できる武器を持ってないぞ。", Bubble(clerk));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CafeOrderServesTheDishAtTheSeatAndNoNewOrderOpensUntilTheMealIsOver()
    {
        GameObject boy = Town(1500);
        GenericAction action = boy.GetComponent<GenericAction>();
        GameObject curry = Go("Curry");
        curry.SetActive(false);
        curry.AddComponent<BoxCollider>().isTrigger = true;
        EatTrigger spot = curry.AddComponent<EatTrigger>();
        spot.type = GenericAction.Type.Eat;
        spot.OnSit = true;
        DeskObjManager desk = Make<DeskObjManager>("DeskObjManager");
        // The Curry prefab is inactive, and DeskObjManager places a copy of it under the seat.
        Set(desk, "DeskObjs", new[] { new DeskObjManager.DeskObj { type = DeskObjManager.Type.Curry, prefab = curry } });
        desk.gameObject.SetActive(true);
        GameObject clerk = Clerk("Waitress", "ごゆっくり");
        CafeOrder table = Make<CafeOrder>("Table1");
        table.ShopCharacter = clerk;
        table.itemsub.Add(Item("Cafe_Curry", "カレー", 600, ItemSub.Type.Food));
        table.gameObject.SetActive(true);
        SitObject chair = Seat("Chair", Vector3.zero, table.transform);
        SitOn(boy, chair);
        CafeOrder bar = Make<CafeOrder>("Bar");
        bar.itemsub.Add(Item("RocketBullet", "Rocket Bullet", 900, ItemSub.Type.Bullet, 2));
        bar.gameObject.SetActive(true);
        // A CafeOrder with no ShopCharacter and only ammo opens nothing.
        bar.OrderStart();
        Assert.False(ShopList().gameObject.activeSelf);

        table.OrderStart();
        Assert.Same(clerk, SystemManager.Instance.m_ShopCharacter);
        Assert.Equal(new[] { "カレー ￥600" }, Shown(ShopList()));
        Press(ShopList(), 1);
        Engine.Step(2);
        // 1500 - 600 = 900.
        Assert.Equal(900, boy.GetComponent<CharacterStatus>().Money);
        Assert.Equal("ごゆっくり", Bubble(clerk));
        EatTrigger dish = chair.GetComponentInChildren<EatTrigger>();
        Assert.True(dish.gameObject.activeSelf);
        // No new order opens while the served dish is still on the table.
        table.OrderStart();
        Assert.False(ShopList().gameObject.activeSelf);

        Send(dish, "OnTriggerEnter", Body(boy));
        Assert.Equal(GenericAction.Type.Eat, action.type);
        Assert.Same(dish.gameObject, action.DisableObject);
        Assert.Same(chair, boy.GetComponent<Sit>().m_SitObject);
        // The meal runs as the GenericAction set up by the dish trigger and hides the dish.
        Assert.True(boy.GetComponent<RigidbodyCharacterController>().TryStartAbility(action));
        Assert.False(dish.gameObject.activeSelf);
        StandUp(boy);
        // Standing up ends the eating action.
        Assert.False(action.IsActive);

        table.OrderStart();
        Press(ShopList(), 1);
        Engine.Step(2);
        dish = chair.GetComponentInChildren<EatTrigger>();
        Send(dish, "OnTriggerEnter", Body(boy));
        // Leaving the dish's trigger clears the pending action and disables the dish's collider;
        // after that, ordering opens again.
        Send(dish, "OnTriggerExit", Body(boy));
        Assert.Equal(GenericAction.Type.None, action.type);
        Assert.False(dish.GetComponent<Collider>().enabled);
        table.OrderStart();
        Assert.True(ShopList().gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
    static GameObject[] Pickups(string name, bool secondHidden)
    {
        GameObject[] objs = { Go(name + "0"), Go(name + "1") };
        // The second object is built hidden or shown, as the scene would place it.
        objs[1].SetActive(!secondHidden);
        return objs;
    }

    [Fact]
    public void RoofMoneyShowsOnceForACarAndTakenPickupsStayGoneAfterALoad()
    {
        GameObject boy = Town();
        GameObject[] money = Pickups("Money", true), items = Pickups("Item", false);
        Placed<MoneyActiveManager>("MoneyActiveManager", "Moneys", money);
        Placed<PickupItemActiveManager>("PickupItemActiveManager", "Items", items);
        MoneyActiveTrigger roof = Make<MoneyActiveTrigger>("SchoolRoof");
        Set(roof, "MoneyObj", money[1]);
        // CarOnly ignores anything but a car being driven.
        Set(roof, "CarOnly", true);
        roof.gameObject.SetActive(true);
        GameObject car = Go("MyCar");
        car.tag = "Car";
        Collider carBody = car.AddComponent<BoxCollider>();
        Engine.Step();

        Send(roof, "OnTriggerEnter", Body(boy));
        // The car collider is ignored until the car speed display is turned on.
        Send(roof, "OnTriggerEnter", carBody);
        Assert.False(money[1].activeSelf);
        SystemManager.Instance.ShowCarSpeed(true);
        Send(roof, "OnTriggerEnter", carBody);
        Assert.True(money[1].activeSelf);
        Assert.True(Cleared(Trophy.ID.CarSchoolRoof));

        money[0].SetActive(false);
        items[1].SetActive(false);
        SaveGameManager.Instance.Save();
        Engine.Step(2);
        // Each flag is true for an object that was inactive at save time: money[0] and items[1]
        // here.
        Assert.Equal(new[] { true, false }, ES3.Load<bool[]>("MoneyFlag_Slot0"));
        Assert.Equal(new[] { false, true }, ES3.Load<bool[]>("IGetFlag_Slot0"));

        Engine.Reset();
        Town(load: true);
        money = Pickups("Money", true);
        items = Pickups("Item", false);
        Placed<MoneyActiveManager>("MoneyActiveManager", "Moneys", money);
        Placed<PickupItemActiveManager>("PickupItemActiveManager", "Items", items);
        Engine.Step();
        // After loading, objects flagged as taken are hidden; the roof money, built hidden, is
        // shown again.
        Assert.Equal(new[] { false, true }, money.Select(m => m.activeSelf));
        Assert.Equal(new[] { true, false }, items.Select(m => m.activeSelf));
        Assert.True(Cleared(Trophy.ID.CarSchoolRoof));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WeaponShopClerkShowsOnlyOnceSomeoneOwnsAGun()
    {
        GameObject boy = Town();
        GameObject clerk = StudentManager.Instance.Clerks[4];
        // About one second after start, the clerk is hidden and the hint message is shown.
        Engine.StepSeconds(1.1f);
        Assert.False(clerk.activeSelf);
        Assert.Contains("想要获得武器就去【山口组】吧！", SystemManager.Instance.MessageText.text);

        Inventory inv = boy.GetComponent<Inventory>();
        Gun<PrimaryItemType>("Katana", inv, 1);
        // A katana on the boy in slot 0 does not make the clerk appear.
        SaveGameManager.Instance.CheckHasWeapon(inv, 0);
        Assert.False(StudentManager.Instance.WeaponShopCheck());
        Assert.False(StudentManager.Instance.isVisibleWeaponShop());

        Inventory girls = SystemManager.Instance.ChangeCharacter[1].GetComponent<Inventory>();
        Gun<PrimaryItemType>("SniperRifle", girls, 1);
        // The girl's sniper rifle does.
        SaveGameManager.Instance.CheckHasWeapon(girls, 1);
        Assert.True(StudentManager.Instance.WeaponShopCheck());
        Assert.True(clerk.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- 12. Sushi shop ----

    [Fact]
    public void SushiShopOpensAtNineWithABriefNoticeAndClosesAtNinePm()
    {
        Town();
        SystemManager sys = SystemManager.Instance;
        SusiyaManager shop = Make<SusiyaManager>("Susiya");
        GameObject cook = Go("Ippei"), plate = Go("ClosedPlate");
        cook.SetActive(false);
        Collider door = Go("Door").AddComponent<BoxCollider>();
        Set(shop, "IppeiObj", cook);
        Set(shop, "DoorTrigger", door);
        Set(shop, "ClosedPlate", plate);
        shop.gameObject.SetActive(true);
        // 30000 s is 8:20, before the 9:00 opening.
        sys.GameTime = 30000f;
        Engine.Step(30);
        Assert.True(plate.activeSelf);
        Assert.False(door.enabled || cook.activeSelf || sys.EventNoticeObj.activeSelf);

        // 32400 s = 9 * 3600 is 9:00.
        sys.GameTime = 32400f;
        Engine.Step(30);
        Assert.True(shop.Open && door.enabled && cook.activeSelf);
        Assert.False(plate.activeSelf);
        Assert.True(sys.EventNoticeObj.activeSelf);
        Assert.Equal("寿司屋開店！\n9:00-21:00", sys.EventNoticeText.text);
        // The opening notice lasts about five seconds.
        Engine.StepSeconds(5.5f);
        Assert.False(sys.EventNoticeObj.activeSelf);
        Assert.True(shop.Open);

        // 75600 s = 21 * 3600 is 21:00; the shop closes, but the cook stays visible.
        sys.GameTime = 75600f;
        Engine.Step(30);
        Assert.False(shop.Open || door.enabled);
        Assert.True(plate.activeSelf && cook.activeSelf);

        // Once Sushiya_Eat is cleared, opening time shows no notice.
        TrophyManager.Instance.MissionClear(Trophy.ID.Sushiya_Eat);
        sys.GameTime = 32400f;
        Engine.Step(30);
        Assert.True(shop.Open);
        Assert.False(sys.EventNoticeObj.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SushiChefTakesTheOrderOfASeatedGuestInTheShopOnceUntilHeComesBackIn()
    {
        GameObject boy = Town();
        SystemManager sys = SystemManager.Instance;
        // The Susiya area spans x and z from 90 to 110.
        sys.PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.Susiya, Area = new Bounds(new Vector3(100, 0, 100), new Vector3(20, 10, 20)) } };
        ShopEnterTrigger door = Go("SusiyaDoor").AddComponent<ShopEnterTrigger>();
        GameObject chef = Character("Ippei", 130);
        chef.transform.position = new Vector3(100, 0, 101);
        ChatEvent ce = chef.AddComponent<ChatEvent>();
        ce.ShopMember = ce.ComeNearTalk = ce.SitNearTalk = ce.SitNearOrder = true;
        ce.str_Aisatu = "らっしゃい！";
        ce.str_SitNearTalk = "何にしやす？";
        ce.str_SentakuTitie = "ご注文";
        ce.str_Sentaku = new[] { "マグロ", "タマゴ" };
        ce.ShopEnterINPoint = door;
        var picks = new System.Collections.Generic.List<int>();
        EventSentaku order = new EventSentaku();
        order.AddListener(picks.Add);
        Set(ce, "m_EventSentaku", order);
        int exits = 0;
        EventExitShop exit = new EventExitShop();
        exit.AddListener(() => exits++);
        Set(ce, "m_EventExitShop", exit);
        SentakusiCommandManager menu = sys.SentakuCanvas.GetComponent<SentakusiCommandManager>();

        // At z = 115 the bench is outside the shop, so the chef only talks and no menu opens.
        boy.transform.position = new Vector3(100, 0, 115);
        SitObject bench = Seat("Bench", boy.transform.position);
        Send(ce, "OnTriggerEnter", Body(boy));
        Assert.Equal("らっしゃい！", Bubble(chef));
        SitOn(boy, bench);
        Assert.Equal("何にしやす？", Bubble(chef));
        Assert.False(menu.gameObject.activeSelf);
        StandUp(boy);

        SitObject counter = Seat("Counter1", new Vector3(100, 0, 100));
        SitOn(boy, counter);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(new[] { "マグロ", "タマゴ" }, Shown(menu));
        Assert.Equal("ご注文", ((Text)Get(menu, "TitleText")).text);
        Press(menu, 2);
        Engine.Step();
        // The order event gets the 1-based choice number.
        Assert.Equal(new[] { 2 }, picks);
        Assert.True(ce.isOrdered);
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(sys.SousaCanvas.activeSelf);
        StandUp(boy);
        // A guest who has already ordered gets no menu on sitting down again.
        SitOn(boy, counter);
        Assert.False(menu.gameObject.activeSelf);
        StandUp(boy);

        // Coming in through the door raises the exit event once and resets isOrdered.
        Send(door, "OnTriggerEnter", Body(boy));
        Engine.Step();
        Assert.Equal(1, exits);
        Assert.False(ce.isOrdered);
        Engine.StepSeconds(10f);
        Send(ce, "OnTriggerEnter", Body(boy));
        SitOn(boy, counter);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SeatedGuestEatsThePlateBeforeHimAndAnEatenPlateIsNotOfferedAgain()
    {
        GameObject boy = Town();
        Interact interact = boy.AddComponent<Interact>();
        GenericAction action = boy.GetComponent<GenericAction>();
        RigidbodyCharacterController controller = boy.GetComponent<RigidbodyCharacterController>();
        GameObject sushi = Go("Sushi");
        SusiEatTrigger spot = Placed<SusiEatTrigger>("SushiSpot", "SushiObj", sushi);
        SitObject counter = Seat("Counter2", Vector3.zero);

        // Entered before sitting; the action is prepared but only runs once seated.
        Send(spot, "OnTriggerEnter", Body(boy));
        Assert.Equal(GenericAction.Type.EatSushi, action.type);
        // StopOnSitEnd makes standing up end the eating action.
        Assert.True(action.StopOnSitEnd);
        SitOn(boy, counter);
        Assert.True(controller.TryStartAbility(action));
        Assert.False(sushi.activeSelf);
        StandUp(boy);
        Assert.False(action.IsActive);
        Send(spot, "OnTriggerExit", Body(boy));
        // Once the sushi is eaten, re-entering the spot offers nothing.
        Send(spot, "OnTriggerEnter", Body(boy));
        Assert.Equal(GenericAction.Type.None, action.type);

        GameObject plate = Go("Plate");
        GameObject tuna = Go("Maguro", plate.transform);
        SusiEat eat = plate.AddComponent<SusiEat>();
        eat.Susi = tuna;
        plate.AddComponent<Interactable>();
        Send(interact, "OnTriggerEnter", plate.AddComponent<BoxCollider>());
        // Interacting while standing leaves the plate untouched.
        controller.TryStartAbility(interact);
        Assert.True(tuna.activeSelf);
        SitOn(boy, counter);
        controller.TryStartAbility(interact);
        Assert.False(tuna.activeSelf);
        // An eaten plate cannot be interacted with again.
        Assert.False(interact.CanStartAbility());
        Assert.Empty(Engine.Exceptions);
    }
}
