/*
 * Builds small game scenes for the town events and the park and playground rides, then drives them
 * by stepping the engine clock, setting game time, moving the player, firing trigger messages and
 * dealing damage. Each test checks the objects, texts, sounds and trophies that result. The static
 * helpers at the top assemble the shared pieces. Hub wires the SystemManager with Localize and
 * SoundManager. Chara, Person and Player build characters that stay inactive while components are
 * added, and With fills serialized fields before On activates the object. Every test ends by
 * checking that Engine.Exceptions stayed empty.
 */
using System.Linq;
using JetPackFireN;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Grenade = Opsive.ThirdPersonController.Grenade;
using Health = Opsive.ThirdPersonController.Wrappers.CharacterHealth;
using RbController = Opsive.ThirdPersonController.Wrappers.RigidbodyCharacterController;
using SitAbility = Opsive.ThirdPersonController.Wrappers.Abilities.Sit;
using W = Opsive.ThirdPersonController.Wrappers;

/// <summary>Town events and the amusement park and playground rides.</summary>
public class EventsRidesTests : TestScene
{
    // ---- the scene's parts ----

    /// <summary>The game scene's hub (player, enemies' root, notice, messages, chat bubble) with Localize and sounds.</summary>
    static SystemManager Hub(GameObject player, params string[] sounds)
    {
        // The hub is filled in while Localize and SoundManager are built, and On(sm) comes last,
        // so its references are already set when it becomes active.
        SystemManager sm = Make<SystemManager>("SystemManager");
        sm.m_Character = player;
        sm.CharacterEnemy = new GameObject("CharacterEnemy");
        sm.EventNoticeObj = new GameObject("EventNotice");
        sm.EventNoticeText = sm.EventNoticeObj.AddComponent<Text>();
        // One expression does two things: MessageWindow gets the new "Message" object, and
        // MessageText gets the Text added to it.
        sm.MessageText = (sm.MessageWindow = new GameObject("Message")).AddComponent<Text>();
        // The bubble prefab gets a "Line" child holding a Text, because Said finds bubbles by the
        // "Bubble" name prefix and reads the first Text inside them.
        sm.ChatPrefab = Engine.CreatePrefab("Bubble");
        new GameObject("Line", typeof(Text)).transform.SetParent(sm.ChatPrefab.transform);
        Localize loc = Make<Localize>("Localize");
        // Each listed table gets an empty Word array.
        foreach (string table in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" }) Set(loc, table, new Localize.Word[0]);
        SoundManager sound = Make<SoundManager>("SoundManager");
        // Each sound name becomes a one-second clip in all three clip lists, so Hub(player,
        // "bukimiC") puts a "bukimiC" clip in bgmClips, seClips and voiceClips. Playing later
        // matches clips by this name.
        foreach (string kind in new[] { "bgmClips", "seClips", "voiceClips" }) Set(sound, kind, sounds.Select(s => new AudioClip(s, 1f)).ToArray());
        // Localize and SoundManager are activated before the SystemManager.
        On(loc);
        On(sound);
        return On(sm);
    }

    /// <summary>A character (inactive) as its prefab holds it; fighters have the AI, respawner, nav agent and ragdoll too.</summary>
    static GameObject Chara(string name, string tag, int sex, Vector3 pos, bool fighter = true)
    {
        // The object is switched off before any component is added, so nothing on it runs until a
        // caller uses On. Event managers also clone some of these objects as prefabs.
        GameObject go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        go.transform.position = pos;
        // Every character gets these components, including non-fighters such as the player.
        foreach (System.Type t in new[] { typeof(CapsuleCollider), typeof(Rigidbody), typeof(Animator), typeof(RbController),
            typeof(W.AnimatorMonitor), typeof(GenericAnime), typeof(SitAbility), typeof(ChatEvent), typeof(Health) }) go.AddComponent(t);
        // The three blend shapes are looked up by name in Face, and they must exist or
        // GetBlendShapeIndex gives -1.
        GameObject face = Child("Mesh", go);
        Mesh mesh = new Mesh();
        foreach (string shape in new[] { "eye_close", "mouth_smile", "mouth_open" }) mesh.AddBlendShapeFrame(shape, 100f, null, null, null);
        face.AddComponent<SkinnedMeshRenderer>().sharedMesh = mesh;
        // CharacterStatus is fetched rather than added. Its m_IsRendered points at the IsRendered
        // on the mesh child, and OffScreen sends OnBecameInvisible to that component.
        CharacterStatus status = go.GetComponent<CharacterStatus>();
        status.Sex = sex;
        status.m_IsRendered = face.AddComponent<IsRendered>();
        // Person and Player stop here, so they have no CharacterAI, respawner, nav agent or
        // ragdoll.
        if (!fighter) return go;
        CharacterAI ai = go.AddComponent<CharacterAI>();
        ai.Mesh = face;
        ai.Root = Child("Root", go);
        // Only the name "Hips" matters here; no field keeps a reference to it.
        Child("Hips", go);
        foreach (System.Type t in new[] { typeof(W.CharacterRespawner), typeof(NavMeshAgent), typeof(RagdollGenerater) }) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the default local transform, so the child sits
    /// exactly at the parent's position.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A non-fighter tagged "Character 1", made active at once.
    /// </summary>
    static GameObject Person(string name, int sex, Vector3 pos) => On(Chara(name, "Character 1", sex, pos, false));

    static GameObject Player(Vector3 pos)
    {
        GameObject go = Chara("Player", "Player", 0, pos, false);
        // The player is tagged "Player", with sex 0 and status ID 0.
        go.GetComponent<CharacterStatus>().ID = 0;
        return On(go);
    }

    /// <summary>
    /// Returns the same component after activating its object, so calls chain as
    /// On(With(Make&lt;T&gt;(...), ...)).
    /// </summary>
    static T On<T>(T c) where T : Component
    {
        c.gameObject.SetActive(true);
        return c;
    }

    /// <summary>
    /// The GameObject form goes through the Transform form of On&lt;T&gt;.
    /// </summary>
    static GameObject On(GameObject go) => On(go.transform).gameObject;

    /// <summary>Sets serialized fields (name, value pairs) as the scene would.</summary>
    static T With<T>(T c, params object[] fields) where T : Component
    {
        // Arguments come in name-value pairs: even indexes are field names and odd indexes their
        // values. An odd count makes fields[i + 1] run past the end.
        for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>
    /// The second argument goes to z and the optional third to y, so V(280f, -120f, 6f) is (280, 6,
    /// -120).
    /// </summary>
    static Vector3 V(float x, float z, float y = 0f) => new Vector3(x, y, z);

    /// <summary>
    /// The message carries the first Collider on the object, which for characters is the
    /// CapsuleCollider. Passing "OnTriggerExit" sends the leave event instead of the enter event.
    /// </summary>
    static void Touch(Component trigger, GameObject who, string message = "OnTriggerEnter") => Send(trigger, message, who.GetComponent<Collider>());

    /// <summary>
    /// Deals 10000 damage at the victim's own position with no force, credited to `by`. The tests
    /// treat this as a certain kill.
    /// </summary>
    static void Kill(GameObject who, GameObject by) => who.GetComponent<Health>().Damage(10000f, who.transform.position, Vector3.zero, 0f, by, who);

    /// <summary>
    /// Tells the character's IsRendered that it left view, which events use to decide what may
    /// vanish unseen.
    /// </summary>
    static void OffScreen(GameObject who) => Send(who.GetComponent<CharacterStatus>().m_IsRendered, "OnBecameInvisible", null);

    /// <summary>
    /// Makes count active objects named name + i at first + step * i. For example, Points("Desk",
    /// 2, V(30f, 30f), Vector3.right) gives Desk0 at (30, 0, 30) and Desk1 at (31, 0, 30).
    /// </summary>
    static GameObject[] Points(string name, int count, Vector3 first, Vector3 step) =>
        Enumerable.Range(0, count).Select(i => new GameObject(name + i) { transform = { position = first + step * i } }).ToArray();

    static Transform[] Trs(GameObject[] objs) => objs.Select(o => o.transform).ToArray();

    /// <summary>
    /// Returns the object it switched off, so it can sit inside an expression.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>The hub's choice canvas with its panel: the title and two rows.</summary>
    static Text[] ChoicePanel(SystemManager sm)
    {
        // The returned texts are, in order, the title and rows 1 and 2, and tests read choice[0]
        // as the title.
        sm.SentakuCanvas = new GameObject("SentakuCanvas");
        Text[] t = new[] { "Title", "Row1", "Row2" }.Select(n => new GameObject(n).AddComponent<Text>()).ToArray();
        // The panel is activated inside the canvas, and the canvas is switched off afterwards, so
        // the panel's own active flag stays set while the canvas is hidden.
        On(With(Make<SentakusiCommandManager>("Panel", sm.SentakuCanvas.transform), "TitleText", t[0], "Rows", new[] { t[1].gameObject, t[2].gameObject }, "RowTexts", new[] { t[1], t[2] }));
        // The canvas starts hidden; opening a choice is expected to show it, and choosing hides it
        // again.
        Off(sm.SentakuCanvas);
        return t;
    }

    static void Choose(SystemManager sm, int row)
    {
        (sm.GetComponent<ButtonSentakuSi>() ?? sm.gameObject.AddComponent<ButtonSentakuSi>()).OnSentakuPress(row);
        // One frame after the press lets its effects settle before the test looks.
        Engine.Step();
    }

    /// <summary>Trophies with their message canvas; the save manager only wakes (its Start loads a saved game).</summary>
    static TrophyManager Trophies(params Trophy.ID[] ids)
    {
        // TrophyManager is added straight to a new active object, with one Trophy for each
        // requested ID.
        TrophyManager tm = new GameObject("TrophyManager").AddComponent<TrophyManager>();
        tm.trophys = ids.Select(id => new Trophy { tID = id }).ToArray();
        CanvasTrophyMessageManager msg = Make<CanvasTrophyMessageManager>("CanvasTrophyMessage");
        // The message canvas needs a "Text" child holding a Text.
        Child("Text", msg.gameObject).AddComponent<Text>();
        On(msg);
        // Disabling the component right after activation lets Awake and OnEnable run while Unity
        // skips Start. Tests still read SaveGameManager.Instance afterwards.
        On(Make<SaveGameManager>("SaveGameManager")).enabled = false;
        return tm;
    }

    /// <summary>The last speech bubble over a character, or null.</summary>
    static string Said(GameObject who)
    {
        // The search includes inactive children and takes the last bubble in hierarchy order, so
        // the newest bubble wins when several are attached.
        Transform bubble = who.GetComponentsInChildren<Transform>(true).LastOrDefault(t => t.name.StartsWith("Bubble"));
        return bubble == null ? null : bubble.GetComponentInChildren<Text>(true).text;
    }

    static float Face(GameObject who, string shape)
    {
        SkinnedMeshRenderer face = who.GetComponentInChildren<SkinnedMeshRenderer>();
        // Reads the weight on the first SkinnedMeshRenderer under the character, which Chara puts
        // on the "Mesh" child.
        return face.GetBlendShapeWeight(face.sharedMesh.GetBlendShapeIndex(shape));
    }

    static SitObject Seat(string name, bool sitLayer = true)
    {
        // With sitLayer false the seat stays on layer 0, which the coaster test uses for a seat
        // that should be ignored.
        GameObject go = new GameObject(name) { layer = sitLayer ? LayerMask.NameToLayer("Sit") : 0 };
        go.AddComponent<BoxCollider>().isTrigger = true;
        // A trigger BoxCollider lets Touch send the seat's own collider to chat triggers.
        return go.AddComponent<SitObject>();
    }

    static void SitDown(GameObject who, SitObject seat)
    {
        // The seat must be set before StartAbility, which uses it.
        who.GetComponent<SitAbility>().SetSitObject(seat);
        who.GetComponent<SitAbility>().StartAbility();
    }

    /// <summary>
    /// Looks at every AudioSource on the SoundManager and is true only for one that is playing a
    /// clip of that name.
    /// </summary>
    static bool Playing(string clip) => SoundManager.Instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip != null && a.clip.name == clip);

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so this counts only live Grenade components, both
    /// thrown and still falling.
    /// </summary>
    static int Grenades() => Object.FindObjectsOfType<Grenade>().Length;

    // ---- 10. Events ----

    [Fact]
    public void YakuzaRaidSpawnsWavesPerRoomGivesMissingWeaponsAndFreezes()
    {
        // The player starts at (0, 0, 30), outside the HQ trigger placed next.
        GameObject player = Player(V(0f, 30f));
        Hub(player).day = 1;
        Trophies();
        // Character 0 is marked as having no pistol; the weapon checks after the office wave
        // depend on this.
        SaveGameManager.Instance.HasPistol[0] = 0;
        YakuzaEventManager hq = Make<YakuzaEventManager>("YakuzaHQ");
        hq.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The template that the wave copies come from; the "Fist" SphereCollider is what the
        // freeze check finds switched off later.
        hq.YakuzaObj = Chara("Yakuza", "Enemy", 0, V(10f, 10f));
        hq.YakuzaObj.GetComponent<CharacterStatus>().Name = "Yakuza";
        Child("Fist", hq.YakuzaObj).AddComponent<SphereCollider>();
        hq.KumityouObj = Chara("Kumityo", "Enemy", 0, V(30f, 30f));
        GameObject gang = new GameObject("Gang");
        // On returns the Transform, so activating and parenting happen in one chain; both
        // templates end up active under "Gang".
        foreach (GameObject g in new[] { hq.YakuzaObj, hq.KumityouObj }) On(g.transform).SetParent(gang.transform);
        // Two prisoners at (40, 0, 0) and (41, 0, 0).
        hq.YakuzaObj_Rouya = Points("Prisoner", 2, V(40f, 0f), Vector3.right);
        // Four Hiroma points along z at 20, 22, 24 and 26.
        hq.SpawnPointHiroma = Trs(Points("Hiroma", 4, V(10f, 20f), V(0f, 2f)));
        // The office and boss room share the same two points.
        hq.SpawnPointJimusyo = hq.SpawnPointKumityouShitsu = Trs(Points("Room", 2, V(20f, 20f), Vector3.right));
        // The katana pickup starts inactive and the pistol pickup active; after the office wave
        // the test expects this to be reversed.
        hq.YakuzaWeapons = new[] { Off(new GameObject("PickupKatana")), new GameObject("PickupPistol") };
        foreach (GameObject w in hq.YakuzaWeapons) w.AddComponent<W.Respawner>();
        On(hq);
        // After 2.1 s the templates and the first prisoner are expected hidden.
        Engine.StepSeconds(2.1f);
        Assert.False(hq.YakuzaObj.activeSelf || hq.KumityouObj.activeSelf || hq.YakuzaObj_Rouya[0].activeSelf);
        // GetComponentsInChildren skips inactive children by default, and the templates were just
        // shown inactive, so these two names belong to other active characters placed under Gang.
        Assert.Equal("Yakuza 1,Yakuza 2", string.Join(",", gang.GetComponentsInChildren<CharacterStatus>().Select(s => s.Name)));

        Touch(hq, player);
        // Entering the HQ is expected to fill 20 entries of DestroyObj within 1.2 s, all
        // attacking.
        Engine.StepSeconds(1.2f);
        Assert.Equal(20, hq.DestroyObj.Count(o => o != null));
        Assert.True(hq.DestroyObj.Take(20).All(g => g.GetComponent<CharacterAI>().isMoveMode == CharacterAI.MoveMode.Attack));

        // Each room acts once: the office wave, then its weapons only where the character lacks them.
        YakuzaEventAreaTrigger[] areas = new[] { "Jimusyo", "Rouya", "Hiroma", "Kumityo" }.Select(p => new GameObject(p).AddComponent<YakuzaEventAreaTrigger>()).ToArray();
        // Each trigger's object name must match a Place member, or Enum.Parse throws.
        foreach (var a in areas) a.Area = (YakuzaEventManager.Place)System.Enum.Parse(typeof(YakuzaEventManager.Place), a.name);
        // The Hiroma trigger reacts to leaving rather than entering.
        areas[2].triggerType = YakuzaEventAreaTrigger.TriggerType.Exit;
        for (int i = 0; i < 2; i++)
        {
            // The office trigger fires twice, yet the count only goes from 20 to 22, which shows
            // that a room acts once.
            Touch(areas[0], player);
            Engine.StepSeconds(0.5f);
        }
        Assert.Equal(22, hq.DestroyObj.Count(o => o != null));
        Assert.True(hq.YakuzaWeapons[0].activeSelf && !hq.YakuzaWeapons[1].activeSelf);
        // Entering Rouya shows the second prisoner, and leaving Hiroma hides it again.
        Touch(areas[1], player);
        Assert.True(hq.YakuzaObj_Rouya[1].activeSelf);
        Touch(areas[2], player, "OnTriggerExit");
        Assert.False(hq.YakuzaObj_Rouya[1].activeSelf);
        // The boss room wakes the Kumityo template, which is expected to target the player and add
        // two more entries, reaching 24.
        Touch(areas[3], player);
        Engine.StepSeconds(0.5f);
        Assert.True(hq.KumityouObj.activeSelf && hq.KumityouObj.GetComponent<CharacterAI>().Agent_Target == player.transform);
        Assert.Equal(24, hq.DestroyObj.Count(o => o != null));
        // Coming back to the boss room again and again fills all 50 slots.
        for (int i = 0; i < 14; i++)
        {
            // Each round leaves Hiroma and re-enters the boss room; 14 rounds are enough that no
            // DestroyObj slot stays null.
            Touch(areas[2], player, "OnTriggerExit");
            Touch(areas[3], player);
            Engine.StepSeconds(0.2f);
        }
        Assert.True(hq.DestroyObj.All(o => o != null) && !hq.YakuzaObj.activeSelf);

        // A fresh ButtonSetting with index 0 is expected to freeze every spawned enemy: a loopWait
        // above 4999, Animator off and first SphereCollider off.
        new GameObject("Menu").AddComponent<ButtonSetting>().OnClick_CharaOFF(0);
        Assert.True(hq.DestroyObj.All(g => g.GetComponent<CharacterAI>().loopWait > 4999f && !g.GetComponent<Animator>().enabled && !g.GetComponentInChildren<SphereCollider>().enabled));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>An inactive character registered under a Resources path, as the event's prefab.</summary>
    static void Prefab(string path, string name, int sex)
    {
        // The template is an Enemy-tagged fighter. Spawned copies appear under Unity's "(Clone)"
        // name, which the tests find with GameObject.Find.
        GameObject t = Chara(name, "Enemy", sex, Vector3.zero);
        // A MeshRenderer at "Model/Mesh1" under the template.
        Child("Mesh1", Child("Model", t)).AddComponent<MeshRenderer>();
        Resources.Register(path, t);
    }

    [Fact]
    public void WeddingPaysForBothNewlywedsAndClearsAwayUnseenAfterNine()
    {
        GameObject player = Player(Vector3.zero);
        SystemManager sm = Hub(player, "bukimiC");
        TrophyManager tm = Trophies(Trophy.ID.Event_Wedding1);
        // Each character the chapel loads is registered under the Resources path it asks for.
        Prefab("Enemy/MobGirl_Weding2", "Bride", 1);
        Prefab("Enemy/taxido_white", "Groom", 0);
        Prefab("Character/2_sifuku_yellow_onepi (Chapel)", "Lady", 1);
        Prefab("Character/Yakuza2_FBX_LOD3MNeckTieWhiteBody (Chapel)", "Gentleman", 0);
        RagdollManager ragdolls = new GameObject("RagdollManager").AddComponent<RagdollManager>();
        // Both ragdoll fields share one Animator object.
        ragdolls.RagdollGirlMixamo = ragdolls.RagdollBoyMixamo = new GameObject("Ragdoll", typeof(Animator));
        // Two men's pews at z -120 and three women's pews at z -125, all at y 6, each with a
        // matching seat; the five seats are the five guests counted below.
        On(With(Make<ChapelEventManager>("Chapel"), "Hanayome", new GameObject("BrideSpot"), "Hanamuko", new GameObject("GroomSpot"),
            "PosMan", Trs(Points("PewM", 2, V(280f, -120f, 6f), Vector3.right)), "PosWoman", Trs(Points("PewW", 3, V(280f, -125f, 6f), Vector3.right)),
            "SitObjMan", new[] { Seat("M0"), Seat("M1") }, "SitObjWoman", new[] { Seat("W0"), Seat("W1"), Seat("W2") },
            "SanretuWomanMate", new[] { new Material(Shader.Find("Standard")) }));

        // At six the notice shows, but the party comes only with the player at the chapel.
        sm.GameTime = 65000f;
        // Read as seconds of the day, 65000 is 18:03:20, inside the 18:00-21:00 window the notice
        // names.
        Engine.StepSeconds(1f);
        Assert.Equal("ウエディングチャペルで挙式!\n18:00-21:00", sm.EventNoticeText.text);
        Assert.Null(GameObject.Find("Bride(Clone)"));
        // The player moves to (280, 6, -100), 20 units from the men's pews, which is expected to
        // bring the party.
        player.transform.position = V(280f, -100f, 6f);
        Engine.StepSeconds(1.5f);
        GameObject bride = GameObject.Find("Bride(Clone)"), groom = GameObject.Find("Groom(Clone)");
        // The bride template is tagged Enemy, but the spawned bride is expected to be re-tagged as
        // a townsperson.
        Assert.Equal("Character 1", bride.tag);
        // Guests are found as sitters of occupied seats; with 2 + 3 seats, all five are filled.
        GameObject[] guests = Object.FindObjectsOfType<SitObject>().Where(s => s.isSitting()).Select(s => s.Sitter.gameObject).ToArray();
        Assert.Equal(5, guests.Length);

        // Killing only the groom must not pay the trophy; both newlyweds have to die.
        Kill(groom, player);
        Engine.StepSeconds(1f);
        Assert.False(tm.MissionCheck(Trophy.ID.Event_Wedding1));
        Kill(bride, player);
        Engine.StepSeconds(1f);
        Assert.True(tm.MissionCheck(Trophy.ID.Event_Wedding1));

        // 76000 is 21:06:40, past the window, yet the bride stays while she can still be seen.
        sm.GameTime = 76000f;
        Engine.StepSeconds(1f);
        Assert.True(bride != null);
        OffScreen(bride);
        OffScreen(groom);
        Engine.StepSeconds(1f);
        // Unity's overloaded == treats destroyed objects as null, so this checks that the
        // newlyweds and every guest were destroyed once out of view.
        Assert.True(bride == null && groom == null && guests.All(g => g == null));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NightSchoolSkeletonsAndStatuesPayTwoTrophiesAndResetAtMidnight()
    {
        // The school bounds below span x and z from 20 to 80 (centre 50, size 60) and y from -10
        // to 10, so the player at (10, 0, 10) starts outside.
        GameObject player = Player(V(10f, 10f));
        SystemManager sm = Hub(player, "bukimiC");
        sm.PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.SchoolIn, Area = new Bounds(V(50f, 50f), V(60f, 60f, 20f)) } };
        TrophyManager tm = Trophies(Trophy.ID.Event_Gaikotu, Trophy.ID.Event_Zou);
        // The skeleton and plaster statue are inactive templates, and the bronze statue starts
        // active.
        GameObject honeo = Chara("Honeo", "Enemy", 0, V(40f, 40f)), plaster = Chara("Tyoukoku", "Enemy", 0, V(45f, 40f));
        GameObject bronze = On(Chara("Bronze", "Enemy", 0, V(60f, 40f)));
        EnemyReplaceTrigger[] frozen = { Make<EnemyReplaceTrigger>("HoneoFreeze"), Make<EnemyReplaceTrigger>("TyoukokuFreeze") };
        frozen[0].ReplaceEnemy = honeo;
        frozen[1].ReplaceEnemy = plaster;
        // DoorOpen comes with a BoxCollider; after midnight the test expects that collider
        // switched off.
        GameObject blocker = new GameObject("DoorSyodouFuusa"), door = new GameObject("BronzeDoor", typeof(BoxCollider), typeof(DoorOpen));
        GameObject[] desks = Points("Desk", 2, V(30f, 30f), Vector3.right);
        // Each desk is a seat, and the test expects one sitting skeleton copy per desk.
        foreach (GameObject d in desks) d.AddComponent<SitObject>();
        On(With(Make<HoneoManager>("HoneoManager"), "HoneoFreezeObj", On(frozen[0]).gameObject, "TyoukokuFreezeObj", On(frozen[1]).gameObject,
            "DoorSyodouFuusa", blocker, "HoneoObj", honeo, "TyoukokuObj", plaster, "BronzeObj", bronze, "BronzeDoor", door, "ObjPoint", Trs(desks),
            "HoneoPoint", frozen[0].transform, "TyoukokuPoint", frozen[1].transform, "BronzePoint", new GameObject("BronzePoint").transform)).ParentTrm = new GameObject("Skeletons").transform;
        // 70000 is 19:26:40, inside 19:00-0:00, but nothing spawns while the player is outside the
        // school.
        sm.GameTime = 70000f;
        Engine.StepSeconds(1f);
        Assert.Null(GameObject.Find("Honeo(Clone)"));

        player.transform.position = V(50f, 50f);
        Engine.StepSeconds(1.5f);
        Assert.Equal("学校でガイコツと像が目を覚ました！\n19:00-0:00", sm.EventNoticeText.text);
        GameObject[] copies = Object.FindObjectsOfType<CharacterAI>().Where(a => a.name == "Honeo(Clone)").Select(a => a.gameObject).ToArray();
        // Two sitting copies, the blocker gone and the template still hidden.
        Assert.True(copies.Length == 2 && copies.All(c => c.GetComponent<SitAbility>().IsActive) && !blocker.activeSelf && !honeo.activeSelf);

        // The frozen skeleton and statue come alive when the player touches them, not for anybody else.
        Touch(frozen[0], copies[0]);
        // A skeleton copy touching the freeze trigger must not wake the template; only the player
        // does.
        Assert.False(honeo.activeSelf);
        Touch(frozen[0], player);
        Touch(frozen[1], player);
        Assert.True(honeo.activeSelf && plaster.activeSelf);
        // Append adds the woken template to the two copies, so all three skeletons die for the
        // first trophy.
        foreach (GameObject s in copies.Append(honeo)) Kill(s, player);
        Engine.StepSeconds(1f);
        Assert.True(tm.MissionCheck(Trophy.ID.Event_Gaikotu) && !tm.MissionCheck(Trophy.ID.Event_Zou));
        Kill(plaster, player);
        // The statue trophy needs both the plaster and the bronze statue killed.
        Kill(bronze, player);
        Engine.StepSeconds(1f);
        Assert.True(tm.MissionCheck(Trophy.ID.Event_Zou));

        // 86390 is 23:59:50, so 1.5 s later the clock has passed midnight.
        sm.GameTime = 86390f;
        Engine.StepSeconds(1.5f);
        // At midnight the night is undone: blocker back, door collider off, copies destroyed and
        // templates hidden.
        Assert.True(blocker.activeSelf && !door.GetComponent<Collider>().enabled && copies.All(c => c == null) && !honeo.activeSelf && !plaster.activeSelf);
        // The freeze trigger is active again with ON cleared, ready for the next night.
        Assert.True(frozen[0].gameObject.activeSelf && !frozen[0].ON);
        Assert.Equal("bronz_pose_01", bronze.GetComponent<GenericAnime>().StateName);
        // The statues are back at their points with full health for the next night.
        Assert.True(new[] { plaster, bronze }.All(z => z.GetComponent<Health>().CurrentHealth == z.GetComponent<Health>().MaxHealth));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WaterwaySkeletonsPayTheTrophyAndOnlyUnseenOnesVanish()
    {
        GameObject player = Player(Vector3.zero);
        Hub(player, "bukimiC");
        TrophyManager tm = Trophies(Trophy.ID.SuiroGaikotu);
        Prefab("Enemy/Gaikotu_FBX 1 (Silver)", "Silver", 0);
        Prefab("Enemy/Gaikotu_FBX 1 (Gold)", "Gold", 0);
        // Two home points at (290, 0, 60) and (291, 0, 60); the skeletons are spawned under
        // ParentTrm.
        SuiroGaikotuManager suiro = On(With(Make<SuiroGaikotuManager>("SuiroGaikotu"), "HoneoPoints", Trs(Points("Home", 2, V(290f, 60f), Vector3.right)),
            "Ragdoll", new GameObject("Ragdoll", typeof(Animator)), "ParentTrm", new GameObject("Waterway").transform));
        Engine.StepSeconds(1f);
        // The player is still at the origin, so nothing has been spawned.
        Assert.Equal(0, suiro.ParentTrm.childCount);

        player.transform.position = V(290f, 60f);
        Engine.StepSeconds(1.5f);
        GameObject silver = GameObject.Find("Silver(Clone)"), gold = GameObject.Find("Gold(Clone)");
        // Near the points both colours spawn, and the gold one's AI is running.
        Assert.True(suiro.ParentTrm.childCount == 2 && gold.GetComponent<CharacterAI>().enabled);
        Kill(silver, player);
        Engine.StepSeconds(1f);
        // Silver alone does not pay; the trophy waits for gold.
        Assert.False(tm.MissionCheck(Trophy.ID.SuiroGaikotu));
        // Only silver is marked unseen, so later only silver vanishes while gold's body stays.
        OffScreen(silver);
        Kill(gold, player);
        Engine.StepSeconds(1f);
        Assert.True(tm.MissionCheck(Trophy.ID.SuiroGaikotu) && silver == null && gold != null);

        // Hidden and shown again: the new pair stands in the waterway.
        suiro.CharacterHide();
        Engine.StepSeconds(1f);
        // Cast<Transform> walks only the direct children of ParentTrm; after the hide-and-show,
        // two of them must be active.
        Assert.Equal(2, suiro.ParentTrm.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NightUfoTurretGrowsFiercerUntilItFallsForTheTrophy()
    {
        GameObject player = Player(Vector3.zero);
        SystemManager sm = Hub(player, "bukimiC", "town");
        sm.BGM_MainNames = new[] { "town" };
        TrophyManager tm = Trophies(Trophy.ID.Event_UFO);
        // Three sky points at height 50, at x 0, 200 and 400.
        Transform[] points = Trs(Points("Sky", 3, V(0f, 0f, 50f), V(200f, 0f)));
        GameObject ufo = Off(new GameObject("UFO"));
        Rigidbody body = ufo.AddComponent<Rigidbody>();
        // FreezeAll holds the saucer in the air; the fall check later expects None and gravity.
        body.constraints = RigidbodyConstraints.FreezeAll;
        // m_MaxHealth is set before the object wakes, so the hit stages below are measured against
        // 1000.
        Health health = With(ufo.AddComponent<Health>(), "m_MaxHealth", 1000f);
        SimpleTurret turret = ufo.AddComponent<W.SimpleTurret>();
        // MoveMode is a non-public nested enum, so its Fly value is read by reflection and then
        // set through With.
        object fly = System.Enum.Parse(typeof(UFO_AI).GetNestedType("MoveMode", System.Reflection.BindingFlags.NonPublic), "Fly");
        UFO_AI ai = With(ufo.AddComponent<UFO_AI>(), "GotoPos", points[0], "isMoveMode", fly);
        ai.m_SimpleTurret2 = new GameObject("Turret2").AddComponent<W.SimpleTurret>();
        On(With(Make<UFOManager>("UFOManager"), "UFOObj", ufo)).UFO_RandomPoint = points;
        // 72100 is 20:01:40, inside the 20:00-3:00 window, and within 0.8 s the saucer is expected
        // within 5 units of a sky point.
        sm.GameTime = 72100f;
        Engine.StepSeconds(0.8f);
        Assert.Contains(points, p => Vector3.Distance(p.position, ufo.transform.position) < 5f);
        Assert.Equal("謎の飛行物体出現！\n20:00-3:00", sm.EventNoticeText.text);
        // Hits add up to 1, 550, 850 and 950 of 1000, leaving 999, 450, 150 and 50 health; after
        // each one the turret aims at the player at 50, 40, 60 and 100.
        float[] hits = { 1f, 549f, 300f, 100f }, turns = { 50f, 40f, 60f, 100f };
        for (int i = 0; i < hits.Length; i++)
        {
            health.Damage(hits[i], ufo.transform.position, Vector3.zero, 0f, player, ufo);
            Engine.Step();
            Assert.True(turret.Target == player.transform && turret.RotationSpeed == turns[i]);
        }
        // After the last stage the saucer's speed is expected to be 12.
        Assert.Equal(12f, ai.speed);
        // One large hit on another saucer starts its attack at the stage it fell to.
        GameObject ufo2 = Off(new GameObject("UFO2", typeof(Rigidbody)));
        Health h2 = With(ufo2.AddComponent<Health>(), "m_MaxHealth", 1000f);
        SimpleTurret t2 = ufo2.AddComponent<W.SimpleTurret>();
        // The second saucer's own turret is also its m_SimpleTurret2.
        With(ufo2.AddComponent<UFO_AI>(), "GotoPos", points[1], "isMoveMode", fly).m_SimpleTurret2 = t2;
        On(ufo2);
        // A single 850 hit leaves 150 health, the same as the first saucer's third stage, and
        // gives the same turn speed of 60.
        h2.Damage(850f, ufo2.transform.position, Vector3.zero, 0f, player, ufo2);
        Engine.Step(2);
        Assert.True(t2.Target == player.transform && t2.RotationSpeed == 60f);

        // Music is stopped first, so Playing("town") later shows that the fall restarts the town
        // music.
        SoundManager.Instance.StopBgm();
        // The last 50 brings the total to exactly 1000.
        health.Damage(50f, ufo.transform.position, Vector3.zero, 0f, player, ufo);
        Engine.StepSeconds(1f);
        Assert.True(body.constraints == RigidbodyConstraints.None && body.useGravity && !turret.enabled && !ai.m_SimpleTurret2.enabled);
        Assert.True(tm.MissionCheck(Trophy.ID.Event_UFO) && Playing("town"));
        // 36000 is 10:00, outside the night window, and the saucer is expected hidden.
        sm.GameTime = 36000f;
        Engine.StepSeconds(1f);
        Assert.False(ufo.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BijuuMikeIsFoundAsksForHerScrubsAndPaysWhenAllAreBack()
    {
        GameObject player = Player(Vector3.zero);
        SystemManager sm = Hub(player, "bukimiC");
        sm.CF2_ButtonTalk = new GameObject("ButtonTalk");
        Text[] choice = ChoicePanel(sm);
        TrophyManager tm = Trophies(Trophy.ID.FindBijuuMike, Trophy.ID.ScrubCollect);
        // The texts are, in order, speaker name, speech, and the counter's title, number and
        // maximum.
        Text[] t = new[] { "Name", "Chat", "Title", "Num", "Max" }.Select(n => new GameObject(n).AddComponent<Text>()).ToArray();
        On(With(Make<CanvasSerihuLongManager>("CanvasSerihuLong"), "Sname", t[0], "Schat", t[1]));
        CollectionManager counter = With(new GameObject("Collection").AddComponent<CollectionManager>(), "CollectionObj", Off(new GameObject("Counter")),
            "titletxt", t[2], "Numtxt", t[3], "Maxtxt", t[4]);
        // Two scrubs at (20, 0, 0) and (40, 0, 0).
        GameObject[] scrubs = Points("Scrub", 2, V(20f, 0f), V(20f, 0f));
        On(With(Make<ScrubManager>("ScrubManager"), "Scrubs", scrubs));
        TalkManager talk = new GameObject("TalkManager").AddComponent<TalkManager>();
        GameObject mike = Chara("Bijuu Mike", "Character 1", 1, V(0f, 2f));
        mike.AddComponent<ChatLongSetting>();
        // The controller holds the "Give" clip, which she plays when handing over the reward.
        mike.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Mike", new AnimationClip("Give", 1f));
        // She starts seated at her PC chair; the end of the test expects her back there.
        SitDown(On(mike), Seat("PCChair"));
        Engine.Step();
        // Entering the talk area readies her for TalkManager; the scrubs are still hidden at this
        // point.
        Touch(On(With(Make<TalkAreaTrigger>("TalkArea"), "TCharacter", mike)), player);
        Assert.False(scrubs[0].activeSelf);

        talk.Talk();
        Assert.Equal("Bijuu Mike: You found me!I'm Bijuu Mike.", t[0].text + ": " + t[1].text);
        Assert.True(tm.MissionCheck(Trophy.ID.FindBijuuMike));
        // The second Talk opens the choice panel, and row 1 accepts the request, showing the
        // scrubs and a 0/2 counter.
        talk.Talk();
        Assert.Equal("I'm missing my scrub-chan", choice[0].text);
        Choose(sm, 1);
        Assert.True(scrubs[1].activeSelf);
        Assert.Equal("0/2", t[3].text + t[4].text);
        Assert.True(tm.ScrubCollectRunning);

        foreach (GameObject s in scrubs)
        {
            player.transform.position = s.transform.position;
            // Two frames on each scrub's spot are enough for it to be picked up.
            Engine.Step(2);
        }
        Assert.Equal("2", t[3].text);
        // Both are collected, but the run stays open until they are reported to her.
        Assert.True(scrubs.All(s => !s.activeSelf) && tm.ScrubCollectRunning);
        // The third Talk hands over 10000 money and the trophy, hides the counter and plays the
        // player's receive motion.
        talk.Talk();
        Assert.Equal("ありがとう。これはお礼だよ。", Said(mike));
        Assert.Equal(10000, player.GetComponent<CharacterStatus>().Money);
        Assert.True(tm.MissionCheck(Trophy.ID.ScrubCollect) && !counter.CollectionObj.activeSelf);
        Assert.Equal("Receive", player.GetComponent<GenericAnime>().StateName);

        // The give motion ends, and 5 s after the thanks she sits at her PC again.
        Engine.StepSeconds(5.2f);
        // She is sitting again with her motion over and the PC01 action set.
        Assert.True(mike.GetComponent<SitAbility>().IsActive && !mike.GetComponent<GenericAnime>().IsActive);
        Assert.Equal(CharacterAI.ActionMode.PC01, mike.GetComponent<CharacterAI>().isActionMode);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A course with its start points (class 2-2 in a student manager that only wakes) and bomb points.</summary>
    static T Course<T>(GameObject[] start, int bombs, out GameObject[] students) where T : MonoBehaviour
    {
        // The student manager is disabled before it becomes active, so it only wakes and does not
        // start its own routine.
        StudentManager sm = Make<StudentManager>("StudentManager");
        sm.enabled = false;
        // Three class 2-2 students with sex 0, 1 and 0, all at (300, 0, 300); GameStart is
        // expected to move them to the start points.
        students = sm.Students2_2 = Enumerable.Range(0, 3).Select(i => Person("Student22_" + i, i % 2, V(300f, 300f))).ToArray();
        On(sm);
        // Bomb points run along x from (80, 5, 260). The returned course is not yet active, so
        // callers add fields and call On.
        return With(Make<T>("Course"), "StartTrigger", new GameObject("StartTrigger"), "StartPoint", start, "BombPoint", Trs(Points("BombPoint", bombs, V(80f, 260f, 5f), Vector3.right)),
            "Bomb", Engine.CreatePrefab("Bomb", typeof(Rigidbody), typeof(W.Grenade)));
    }

    [Fact]
    public void ObstacleCourseShowsCheckpointsInTurnUnderGrenades()
    {
        // The player starts at (300, 0, 300), away from the course.
        GameObject player = Player(V(300f, 300f));
        Hub(player);
        // Start points at x 20, 22 and 24 and barriers at x 50 and 51, all at z 250.
        GameObject[] start = Points("Start", 3, V(20f, 250f), V(2f, 0f)), barriers = Points("Baria", 2, V(50f, 250f), Vector3.right);
        // Checkpoints at x 80, 100 and 120.
        GameObject[] checks = Points("Check", 3, V(80f, 250f), V(20f, 0f));
        SyogaibutuCheckPoint[] cps = checks.Select(c => c.AddComponent<SyogaibutuCheckPoint>()).ToArray();
        // Fourteen bomb points and no mines.
        SyogaibutuManager course = On(With(Course<SyogaibutuManager>(start, 14, out GameObject[] students), "Baria", barriers, "Jirai", new GameObject[0], "CheckPoint", checks));
        Engine.Step();
        Assert.False(barriers[1].activeSelf);
        player.transform.position = V(30f, 250f);
        Engine.Step();
        // Moving the player to (30, 0, 250) near the course shows the second barrier.
        Assert.True(barriers[1].activeSelf);
        course.GameStart();
        // GameStart puts the player on start point 0 and each student on the matching point.
        Assert.True(player.transform.position == start[0].transform.position && students[1].transform.position == start[1].transform.position);
        course.SegwayRide(true);
        Assert.True(checks[0].activeSelf);
        Engine.StepSeconds(3f);
        // No bombs fall before the first checkpoint is reached.
        Assert.Equal(0, Grenades());

        // From the first checkpoint on, a wave every 3 s: points 0-6, then 2-12 after the second.
        Touch(cps[0], player);
        // Each checkpoint hides itself and shows the next, so they appear in turn.
        Assert.True(!checks[0].activeSelf && checks[1].activeSelf);
        Engine.Step();
        // One frame after the first checkpoint, bomb points 0 to 6 throw 7 grenades.
        Assert.Equal(7, Grenades());
        Engine.StepSeconds(3.1f);
        Assert.Equal(14, Grenades());
        Touch(cps[1], player);
        Engine.StepSeconds(3.1f);
        // After the second checkpoint a wave covers points 2 to 12, which is 11 grenades, on top
        // of the 14 still present.
        Assert.Equal(14 + 11, Grenades());
        Touch(cps[2], player);
        Assert.True(course.Goaled);
        course.SegwayRide(false);

        player.transform.position = V(300f, 300f);
        Engine.Step();
        // Leaving the course resets Checked to -1 and hides the first barrier.
        Assert.True(course.Checked == -1 && !barriers[0].activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BigBallGoalScoresAndSendsEveryoneBackToTheStart()
    {
        // The player starts at (120, 0, 260), close enough that the start trigger is expected to
        // show after one step.
        GameObject player = Player(V(120f, 260f));
        SystemManager sm = Hub(player);
        sm.m_CanvasScore = Off(new GameObject("CanvasScore"));
        sm.m_CanvasScoreText = new GameObject("Score").AddComponent<Text>();
        GameObject[] start = Points("Start", 3, V(100f, 250f), V(2f, 0f));
        OodamaManager game = On(Course<OodamaManager>(start, 4, out GameObject[] students));
        // Get reads the course's StartTrigger so the test can hide it and watch it come back.
        GameObject startTrigger = Off((GameObject)Get(game, "StartTrigger"));
        // GoalA keeps its default goal field, while GoalB is set to B; a touch on A scores for the
        // left side of the score text.
        SoccerGoalTrigger goalA = new GameObject("GoalA").AddComponent<SoccerGoalTrigger>();
        SoccerGoalTrigger goalB = On(With(Make<SoccerGoalTrigger>("GoalB"), "goal", SoccerGoalTrigger.GoalAB.B));
        Engine.Step();
        Assert.True(startTrigger.activeSelf);
        game.GameStart();
        // GameStart shows the score canvas and puts everyone on the start points.
        Assert.True(sm.m_CanvasScore.activeSelf && students[2].transform.position == start[2].transform.position);

        player.transform.position = students[1].transform.position = V(150f, 300f);
        Touch(goalA, students[1]);
        Assert.Equal("1 - 0", sm.m_CanvasScoreText.text);
        // A goal sends the player and students back to start points 0 to 2.
        Assert.True(player.transform.position == start[0].transform.position && students[1].transform.position == start[1].transform.position);

        // Goaled is never cleared while the game runs, so later goals do not count; bombs fall every 3 s.
        Touch(goalB, player);
        Assert.Equal("1 - 0", sm.m_CanvasScoreText.text);
        Engine.StepSeconds(4f);
        // Four seconds give one 3 s wave after the first, 2 × 4 points = 8 grenades, and the start
        // trigger is hidden while the game runs.
        Assert.True(Grenades() == 8 && !startTrigger.activeSelf);
        // Leaving ends the round: the score starts again.
        player.transform.position = V(300f, 300f);
        // The player far away ends the round, so the next goal is a fresh 0 - 1.
        Engine.Step();
        Touch(goalB, player);
        Assert.Equal("0 - 1", sm.m_CanvasScoreText.text);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// One enemy point and one-entry arrays with CharaNum 2 make this house send out two melee
    /// enemies; m_ClearTime 10 decides when the debris goes.
    /// </summary>
    static HouseBreak House(bool momogumi) =>
        On(With(Make<HouseBreak>("House"), "ObjRigidbody", Off(new GameObject("Debris")), "m_ClearTime", 10f, "EnemyPoint", Trs(Points("EnemyPoint", 1, V(10f, 10f), Vector3.zero)),
            "isSniper", new[] { false }, "CharaNum", new[] { 2 }, "MomogumiShow", momogumi));

    static BuildingBreakManager Ruins(GameObject fire)
    {
        // The Yakuza and Kumityo templates stay inactive; the first is what the house enemies are
        // copied from.
        BuildingBreakManager bbm = With(Make<BuildingBreakManager>("BuildingBreakManager"), "MeleeEnemy", Chara("Yakuza", "Enemy", 0, Vector3.zero),
            "MomogumiObjs", new[] { Off(fire) }, "SirenSe", "siren", "MomogumiNotice", "桃組が燃えている！");
        bbm.KumityoObj = Chara("Kumityo", "Enemy", 0, Vector3.zero);
        return On(bbm);
    }

    [Fact]
    public void SmashedHouseSendsOutEnemiesThenTheMomogumiFire()
    {
        GameObject player = Player(Vector3.zero), fire = new GameObject("MomogumiFire");
        SystemManager sm = Hub(player, "HouseBreak", "siren");
        BuildingBreakManager bbm = Ruins(fire);
        HouseBreak house = House(true);
        GameObject debris = (GameObject)Get(house, "ObjRigidbody");
        Collider car = new GameObject("Car") { tag = "Car" }.AddComponent<BoxCollider>();
        Engine.Step();

        // A car collision with the vector (4, 0, 0) leaves the house standing, while (5, 0, 0)
        // breaks it.
        Send(house, "OnCollisionEnter", new Collision(car, V(4f, 0f)));
        Assert.True(house.gameObject.activeSelf);
        Send(house, "OnCollisionEnter", new Collision(car, V(5f, 0f)));
        Assert.True(!house.gameObject.activeSelf && debris.activeSelf && Playing("HouseBreak"));
        // Enemies appear between 3.9 s and 4.1 s after the break.
        Engine.StepSeconds(3.9f);
        Assert.Empty(Object.FindObjectsOfType<CharacterAI>());
        Engine.StepSeconds(0.2f);
        CharacterAI[] enemies = Object.FindObjectsOfType<CharacterAI>();
        Assert.True(enemies.Length == 2 && enemies.All(e => e.isMoveMode == CharacterAI.MoveMode.Attack && e.Agent_Target == player.transform));
        // The two enemies stand 1.5 units apart, checked to three decimals.
        Assert.Equal(1.5f, Vector3.Distance(enemies[0].transform.position, enemies[1].transform.position), 3);
        // Both are listed in the hub's first battle entry.
        Assert.Equal(2, sm.BattleObj[0].List.Count);

        Engine.StepSeconds(1f);
        // A second later the Kumityo, the Momogumi fire, the siren and the notice follow.
        Assert.True(bbm.KumityoObj.activeSelf && fire.activeSelf && Playing("siren"));
        Assert.Equal("桃組が燃えている！", sm.EventNoticeText.text);
        Engine.StepSeconds(5f);
        // About 10.1 s have passed in total (3.9 + 0.2 + 1 + 5), past the 10 s clear time, so the
        // debris is gone.
        Assert.False(debris.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DancersDanceToTheSongAndTheEndBringsTheMusicAndTheirDayBack()
    {
        GameObject player = Player(Vector3.zero);
        SystemManager sm = Hub(player, "Unite In The Sky (short)", "town", "battle");
        sm.BGM_MainNames = new[] { "town" };
        sm.BGM_Battle = "battle";
        // The dancer is a fighter with CharacterAI, unlike the player.
        GameObject npc = On(Chara("Student", "Character 1", 1, V(2f, 0f)));
        DanceTrigger dance = new GameObject("DanceStage", typeof(BoxCollider)).AddComponent<DanceTrigger>();
        CharacterAI ai = npc.GetComponent<CharacterAI>();
        GenericAnime anime = npc.GetComponent<GenericAnime>();
        Engine.Step();
        // The student is set to the Action move mode, which the end of the test expects to see
        // restored.
        ai.ChangeMoveMode(CharacterAI.MoveMode.Action);

        Touch(dance, player);
        // The player stepping in does not start the dance or show its notice.
        Assert.False(sm.EventNoticeObj.activeSelf);
        Touch(dance, npc);
        // A townsperson touching the stage stops its AI and plays the dance motion, with the
        // song's credit shown as the notice.
        Assert.True(!ai.enabled && anime.IsActive && anime.StateName == "003_NOT01_Final_Short");
        Assert.Equal("- Unite In The Sky -\n(C) UTJ/UCL", sm.EventNoticeText.text);
        Engine.Step(2);
        Assert.True(Playing("Unite In The Sky (short)"));

        // The player going far away leaves the dance on; the scene's event ends it.
        player.transform.position = new Vector3(0f, 0f, SystemManager.DisplayDistance + 1f);
        Engine.StepSeconds(0.7f);
        // The stage stays and the song keeps playing even when the player moves past display
        // distance.
        Assert.True(dance != null && Playing("Unite In The Sky (short)"));
        dance.DanceEnd();
        // The town music returns at once, and the dancer's state comes back within 0.6 s as the
        // stage is destroyed.
        Assert.True(Playing("town"));
        Engine.StepSeconds(0.6f);
        Assert.True(dance == null && ai.enabled && !anime.IsActive && npc.GetComponent<CharacterStatus>().m_IsRendered.enabled);
        Assert.Equal(CharacterAI.MoveMode.Action, ai.isMoveMode);

        // A dance that ends in a fight brings the battle music back.
        dance = new GameObject("DanceStage2", typeof(BoxCollider)).AddComponent<DanceTrigger>();
        // A battle is registered with the hub before the second dance, so its end should resume
        // the battle music.
        sm.BattleCntAdd(new GameObject("Enemy"), true);
        Touch(dance, npc);
        Engine.Step(2);
        dance.DanceEnd();
        Assert.True(Playing("battle"));
        Assert.Empty(Engine.Exceptions);
    }

    // ---- 11. Rides ----

    [Fact]
    public void BalloonCarriesRidersWithTheBurnerLit()
    {
        // The player stands at height 0.5 beside the balloon.
        GameObject player = Player(V(0f, 0f, 0.5f));
        Hub(player);
        new GameObject("SettingManager").AddComponent<SettingManager>();
        new GameObject("ParticleManager").AddComponent<ParticleManager>().Fire = Engine.CreatePrefab("Fire", typeof(ParticleSystem));
        YuenchiKikyuMove balloon = Make<YuenchiKikyuMove>("Balloon");
        // The component is disabled before its fields are set and the object made active, so the
        // balloon does not move until a rider boards.
        balloon.enabled = false;
        Transform burner = Child("Burner", balloon.gameObject).transform;
        On(With(balloon, "MovePoints", Trs(Points("P", 2, Vector3.up, Vector3.up)), "FireTrm", burner));
        Engine.Step();

        Touch(balloon, player);
        // Boarding makes the balloon the rider's parent, so the rider is carried along.
        Assert.Same(balloon.transform, player.transform.parent);
        Engine.StepSeconds(1f);
        // The balloon still waits after 1 s, and by 2.6 s the burner is lit and it is climbing.
        Assert.Equal(Vector3.zero, balloon.transform.position);
        Engine.StepSeconds(1.6f);
        Assert.True(burner.GetComponentInChildren<ParticleSystem>().isPlaying && balloon.transform.position.y > 0.5f);
        // As a child, the player keeps the same 0.5 height above the balloon.
        Assert.Equal(balloon.transform.position.y + 0.5f, player.transform.position.y, 3);
        Engine.StepSeconds(2f);
        // It stops at the last point, y = 2, then disables itself and clears the fire under the
        // burner.
        Assert.Equal(2f, balloon.transform.position.y, 1);
        Assert.True(!balloon.enabled && burner.childCount == 0);
        Touch(balloon, player, "OnTriggerExit");
        Assert.Null(player.transform.parent);

        // Twelve board at once and all step off; a later rider is let go too.
        GameObject[] kids = Enumerable.Range(0, 13).Select(i => Person("Kid", 0, Vector3.zero)).ToArray();
        // Twelve riders board at once; then all thirteen get an exit, one of them never having
        // boarded.
        foreach (GameObject k in kids.Take(12)) Touch(balloon, k);
        foreach (GameObject k in kids) Touch(balloon, k, "OnTriggerExit");
        Touch(balloon, kids[12]);
        Touch(balloon, kids[12], "OnTriggerExit");
        // A later rider who boards and leaves is unparented too.
        Assert.Null(kids[12].transform.parent);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeFallEventsArmTheRideAndMoveThePlatform()
    {
        YuenchiFreeFallNoribaMove ride = Make<YuenchiFreeFallNoribaMove>("FreeFall");
        // The seat collider carries CarAttack; AttackSwitch is expected to turn this collider off
        // and on.
        Collider hit = Child("Seats", ride.gameObject).AddComponent<BoxCollider>();
        hit.gameObject.AddComponent<CarAttack>();
        On(ride).NoribaA = new GameObject("Noriba").AddComponent<Animator>();
        Engine.Step();
        Send(ride, "AttackSwitch", 0);
        Assert.False(hit.enabled);
        Send(ride, "AttackSwitch", 1);
        Assert.True(hit.enabled);
        // NoribaClose with 1 or 2 sets the Animator's "ON" flag, and 0 clears it.
        Send(ride, "NoribaClose", 1);
        Send(ride, "NoribaClose", 2);
        Assert.True(ride.NoribaA.GetBool("ON"));
        Send(ride, "NoribaClose", 0);
        Assert.False(ride.NoribaA.GetBool("ON"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RidersShoutAtCheckpointsAndLeaveInABetterMood()
    {
        Hub(Player(Vector3.zero), "hito_ge_himei01_Short_m");
        GameObject boy = Person("Boy", 0, Vector3.zero), girl = Person("Girl", 1, Vector3.zero);
        // Two seats are occupied and the third stays empty, so a checkpoint touch on it must not
        // fail.
        SitObject[] seats = { Seat("Seat1"), Seat("Seat2"), Seat("Empty") };
        SitDown(boy, seats[0]);
        SitDown(girl, seats[1]);
        // Snum picks each checkpoint's lines, here 4 and 11.
        YuenchiJetCoasterChatTrigger[] cps = new[] { 4, 11 }.Select(n => On(With(Make<YuenchiJetCoasterChatTrigger>("Checkpoint" + n), "Snum", n))).ToArray();
        // Riders are reached through their seats' colliders.
        foreach (SitObject s in seats) Touch(cps[0], s.gameObject);
        Assert.True(Said(boy) == "ほんぎゃぇぃー！！" && Said(girl) == "ほんぎゃぇぃー！！" && Playing("hito_ge_himei01_Short_m"));
        foreach (SitObject s in seats) Touch(cps[1], s.gameObject);
        Assert.Equal("楽しかったな！", Said(boy));
        Assert.Equal("あー、楽しかった！", Said(girl));
        // The end checkpoint raises both riders' mood to 2 and sets the girl's smile to the full
        // 100.
        Assert.True(boy.GetComponent<CharacterStatus>().isMood == 2 && girl.GetComponent<CharacterStatus>().isMood == 2);
        Assert.Equal(100f, Face(girl, "mouth_smile"));

        // A seat off the "Sit" layer says nothing; the balloon's checkpoints take any rider and lift the gaze.
        GameObject passer = Person("Passer", 0, Vector3.zero);
        LookAtIK look = passer.AddComponent<LookAtIK>();
        // This bench is off the "Sit" layer, so the coaster checkpoint should ignore its rider.
        SitDown(passer, Seat("Bench", false));
        // After SitDown the test uses the rider's parent as the seat object to touch.
        Touch(cps[1], passer.transform.parent.gameObject);
        Assert.Null(Said(passer));
        // A Balloon-type checkpoint takes the rider directly, speaks and switches off the
        // LookAtIK.
        Touch(On(With(Make<YuenchiJetCoasterChatTrigger>("BalloonTop"), "mType", YuenchiJetCoasterChatTrigger.Type.Balloon)), passer);
        Assert.True(Said(passer) == "おお、高いなー。" && !look.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SpeedSwitchChoiceSetsTheDomeAndRideSpeed()
    {
        GameObject player = Player(Vector3.zero);
        SystemManager sm = Hub(player);
        Text[] choice = ChoicePanel(sm);
        AnimeRotate dome = new GameObject("Dome").AddComponent<AnimeRotate>();
        // The dome starts at speed 1, and Max 12 caps the choices.
        dome.speed = 1f;
        Animator ride = new GameObject("Ride").AddComponent<Animator>();
        YuenchiSwitchSpeedTrigger sw = On(With(Make<YuenchiSwitchSpeedTrigger>("SpeedSwitch"), "m_AnimeRotate", dome, "Aclips", new[] { ride }, "Max", 12f));
        Engine.Step(2);
        Touch(sw, player);
        // Touching the switch shows the choice panel with the speed readout as title and UP and
        // DOWN rows.
        Assert.Equal("0   /      [ SPEED  1 ]     /   12 SPEED UP SPEED DOWN", choice[0].text + " " + choice[1].text + " " + choice[2].text);

        // Row 1 "SPEED UP": 1 + 5 = 6, a skipped speed, becomes 5.
        Choose(sm, 1);
        // Row 1 is SPEED UP; 1 + 5 = 6 is a skipped speed, so it lands on 5 for both the dome and
        // the ride Animator.
        Assert.True(!sm.SentakuCanvas.activeSelf && dome.speed == 5f && ride.speed == 5f);
        float before = dome.transform.eulerAngles.y;
        Engine.StepSeconds(1f);
        // At speed 5 the dome turns about 5 degrees in one second.
        Assert.Equal(5f, dome.transform.eulerAngles.y - before, 1);
        sw.SpeedUp();
        sw.SpeedUp();
        // Two more steps up reach the Max of 12.
        Assert.Equal(12f, ride.speed);
        Touch(sw, player);
        Choose(sm, 2);
        // Row 2 is SPEED DOWN and goes from 12 to 7.
        Assert.Equal(7f, dome.speed);
        sw.SpeedDown();
        sw.SpeedDown();
        // Two more steps down reach 0.
        Assert.Equal(0f, ride.speed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SwansAppearOneByOneAndOnlyRiddenOnesStay()
    {
        GameObject player = Player(Vector3.zero);
        // The park bounds span x and z from 75 to 125 (centre 100, size 50), so the player at the
        // origin is outside.
        Hub(player).PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.Yuenchi, Area = new Bounds(V(100f, 100f), V(50f, 50f, 20f)) } };
        GameObject[] boats = Points("Swan", 3, V(100f, 100f), Vector3.right);
        foreach (GameObject b in boats) Off(b).AddComponent<SitObject>();
        On(With(Make<SwanManager>("Swans"), "SwanS", boats));
        Engine.StepSeconds(1f);
        // Swans stay hidden while the player is outside.
        Assert.False(boats[0].activeSelf);

        player.transform.position = V(100f, 100f);
        // Up to 31 frames are allowed for the first swan to appear.
        for (int i = 0; i < 31 && !boats[0].activeSelf; i++) Engine.Step();
        Assert.True(boats[0].activeSelf && !boats[1].activeSelf);
        Engine.StepSeconds(0.25f);
        // They appear one at a time, all three within 0.25 s.
        Assert.True(boats.All(b => b.activeSelf));
        SitDown(Person("Rider", 1, Vector3.zero), boats[1].GetComponent<SitObject>());
        player.transform.position = Vector3.zero;
        // Once the player leaves, unridden swans hide and the ridden one stays.
        Engine.StepSeconds(0.7f);
        Assert.Equal(new[] { false, true, false }, boats.Select(b => b.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SlideStopsFlightAndSendsThePlayerDown()
    {
        GameObject player = Player(V(5f, 5f));
        // A Fly ability with a jetpack lets the player start flying before reaching the slide.
        Fly fly = player.AddComponent<Fly>();
        fly.SetJetPack(new GameObject("JetPack").AddComponent<JetPackFire>(), null);
        // V puts the top at (1, 3, 2); the player is expected to land exactly there.
        Transform top = new GameObject("SlideTop") { transform = { position = V(1f, 2f, 3f) } }.transform;
        SuberidaiTrigger slide = On(With(Make<SuberidaiTrigger>("Slide"), "StartTrm", top));
        Engine.Step();
        Assert.True(player.GetComponent<RbController>().TryStartAbility(fly));
        GameObject sensor = new GameObject("Sensor") { tag = "Player" };
        sensor.AddComponent<SphereCollider>().isTrigger = true;
        // A separate Player-tagged trigger sensor leaves the flight running; only the player's own
        // body counts.
        Touch(slide, sensor);
        Assert.True(fly.IsActive);

        Touch(slide, player);
        GenericAnime anime = player.GetComponent<GenericAnime>();
        // Touching the slide ends the flight and plays the slide motion from the top, facing world
        // forward.
        Assert.True(!fly.IsActive && anime.IsActive && anime.StateName == "action_suberidai");
        Assert.True(player.transform.position == top.position && player.transform.rotation == Quaternion.identity);
        Assert.Equal(1f, player.GetComponent<AnimatorMonitor>().ForwardInputValue);
        // Forward input is held at 1, and the capsule's material is switched to zero dynamic
        // friction for the ride down.
        Assert.Equal(0f, player.GetComponent<CapsuleCollider>().sharedMaterial.dynamicFriction);
        Assert.Empty(Engine.Exceptions);
    }
}
