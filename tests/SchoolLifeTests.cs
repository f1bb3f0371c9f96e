/*
 * Checks talk, greetings, likability, school schedules, seats, doors and visibility by building
 * small scenes, advancing them with Engine.Step or StepSeconds, and asserting on the resulting
 * objects. Hub makes the SystemManager and the player at the origin, and most tests call it first.
 * Chara, Npc and School then add characters and the school, with their setup done inside
 * Engine.Build callbacks. Enter and Exit fake trigger messages with the visitor's Collider. Says
 * diffs a speaker's Text children around an action, so a null result means nothing new was said.
 * The static helpers keep no fields, so each test starts from its own objects.
 */
using System.Collections.Generic;
using System.Linq;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Move = CharacterAI_Time.NextMove;
using Mode = CharacterAI.MoveMode;
using W = Opsive.ThirdPersonController.Wrappers;

/// <summary>Talk, chat and likability; school life and town population.</summary>
public class SchoolLifeTests : TestScene
{
    /// <summary>
    /// Ground-plane point with y always 0: the first argument is x and the optional second is z, so
    /// V(2f) is (2,0,0) and V(0f, 20f) is (0,0,20).
    /// </summary>
    static Vector3 V(float x, float z = 0f) { return new Vector3(x, 0f, z); }
    /// <summary>
    /// A bare Text on its own object, used to fill label fields that the school, the HUD and the
    /// action prompt write into.
    /// </summary>
    static Text Txt() { return new GameObject("Text").AddComponent<Text>(); }
    static CharacterAI AI(GameObject c) { return c.GetComponent<CharacterAI>(); }
    /// <summary>
    /// Sends OnTriggerEnter to the zone with the visitor's own Collider component, so the visitor
    /// should carry one; Hub gives the plain player a CapsuleCollider.
    /// </summary>
    static void Enter(Component zone, GameObject who) { Send(zone, "OnTriggerEnter", who.GetComponent<Collider>()); }
    static void Exit(Component zone, GameObject who) { Send(zone, "OnTriggerExit", who.GetComponent<Collider>()); }

    /// <summary>
    /// A trigger that has the player's tag but is not the player object, so zones that react to it
    /// by tag alone would be caught: the talk-area and room tests expect it to change nothing.
    /// </summary>
    static GameObject Sensor()
    {
        GameObject s = new GameObject("Sensor") { tag = "Player" };
        s.AddComponent<SphereCollider>().isTrigger = true;
        return s;
    }

    // The game hub (with the language tables) and the player at the origin, plain or dressed as a playable body.
    static SystemManager Hub(out GameObject player, System.Action<GameObject> dress = null)
    {
        // The results are captured in locals because C# forbids using an out parameter inside a
        // lambda; they are copied to player after Build returns.
        SystemManager sm = null;
        GameObject p = null;
        Engine.Build(() =>
        {
            Localize l = new GameObject("Localize").AddComponent<Localize>();
            // Each named language table starts as an empty word array; tests that need a
            // translation swap in a one-entry table and set CurrentLanguage themselves.
            foreach (string f in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" }) Set(l, f, new Localize.Word[0]);
            p = new GameObject("Player") { tag = "Player" };
            // A dress callback must add its own collider and CharacterStatus, because the ID
            // assignment below reads CharacterStatus in both branches; Dress gets both through
            // Body.
            if (dress != null) dress(p);
            else
            {
                p.AddComponent<CapsuleCollider>();
                // Headtrm gets its own object, and the greeting test expects this transform to
                // become the greeter's look-at target.
                p.AddComponent<CharacterStatus>().Headtrm = new GameObject("Head").transform;
            }
            // ID 0 is the player's slot: characters' Likability[0] holds their feeling toward the
            // player, and LikeSet presets target 0.
            p.GetComponent<CharacterStatus>().ID = 0;
            sm = new GameObject("SystemManager").AddComponent<SystemManager>();
            // Speech bubbles are expected to be made from this Text prefab under the speaker,
            // which is where Says looks for them.
            sm.ChatPrefab = Engine.CreatePrefab("Chat", typeof(Text));
            // The hub's current character; the changing-room test watches this field swap to each
            // new body.
            sm.m_Character = p;
        });
        player = p;
        return sm;
    }

    // A character as the scene holds one: a body mesh with the face's blend shapes and visibility tracker, status, chat,
    // AI with its mesh and root, health, a seat ability; extra components come before Awake.
    static GameObject Chara(string name, int id, Vector3 pos, bool active, params System.Type[] more)
    {
        GameObject c = new GameObject(name);
        // Activity is set before any component is added: on an inactive object Unity holds back
        // Awake until activation, so Students(..., false) leaves the school to switch them on.
        c.SetActive(active);
        c.transform.position = pos;
        GameObject body = new GameObject("Body");
        body.transform.SetParent(c.transform, false);
        SkinnedMeshRenderer r = body.AddComponent<SkinnedMeshRenderer>();
        r.sharedMesh = new Mesh();
        // Three face blend shapes of one frame each at weight 100; Eye reads the first, which hurt
        // or wary characters are expected to raise to 100.
        foreach (string s in new[] { "eye_small", "eye_white", "eye_close" }) r.sharedMesh.AddBlendShapeFrame(s, 100f, null, null, null);
        // IsRendered sits on the mesh child, so visibility messages must be sent to that child, as
        // the skip-AI test does.
        body.AddComponent<IsRendered>();
        c.AddComponent<CharacterStatus>().ID = id;
        c.AddComponent<ChatEvent>();
        CharacterAI ai = c.AddComponent<CharacterAI>();
        ai.Mesh = body;
        ai.Root = new GameObject("root");
        // The fixed parts come first and the caller's extras after them, in one pass, so extras
        // such as CharacterRespawner, LikeSet or CharacterAI_Time land on the same object.
        foreach (System.Type t in new[] { typeof(Health), typeof(RigidbodyCharacterController), typeof(W.Abilities.Sit) }.Concat(more)) c.AddComponent(t);
        return c;
    }

    // A townsperson who greets the player coming near.
    static ChatEvent Npc(string name, int id, Vector3 pos, string greeting, params System.Type[] more)
    {
        ChatEvent ce = null;
        Engine.Build(() =>
        {
            // Built active at the given spot, with the greeting stored as str_Aisatu.
            ce = Chara(name, id, pos, true, more).GetComponent<ChatEvent>();
            ce.str_Aisatu = greeting;
            // ComeNearTalk lets the trigger entry that Greets sends produce the greeting; the
            // officer test turns it on by hand to show that a dead character stays silent.
            ce.ComeNearTalk = true;
        });
        return ce;
    }

    static float Eye(Component chara)
    {
        // The search includes inactive children because a character may be built inactive.
        SkinnedMeshRenderer r = chara.GetComponentInChildren<SkinnedMeshRenderer>(true);
        // This is the weight of the shape named eye_small, looked up by its name rather than by a
        // fixed index.
        return r.GetBlendShapeWeight(r.sharedMesh.GetBlendShapeIndex("eye_small"));
    }

    // The last new bubble over the speaker during act (the one left showing), or null.
    static string Says(Component speaker, System.Action act)
    {
        // The snapshot includes inactive Texts, so an old bubble that was hidden and shown again
        // is not mistaken for new speech.
        Text[] before = speaker.GetComponentsInChildren<Text>(true);
        act();
        // Only Texts missing from the snapshot count; when several appear, the last one in
        // hierarchy order wins, which is the one left showing.
        Text t = speaker.GetComponentsInChildren<Text>(true).LastOrDefault(x => !before.Contains(x));
        return t == null ? null : t.text;
    }

    /// <summary>
    /// A greeting is whatever new bubble appears over the NPC when the player enters its trigger.
    /// </summary>
    static string Greets(ChatEvent npc, GameObject player) { return Says(npc, () => Enter(npc, player)); }

    // ---------------- 6. Talk, chat and likability ----------------

    [Fact]
    public void NpcGreetsAndLooksAtThePlayerNearbyAgainAfterHeLeftOrForShopStaffAfterHeCameBackThroughTheDoor()
    {
        Hub(out GameObject player);
        // The student stands 2 m from the player and carries a LookAtIK, so the test can see whom
        // the greeter looks at.
        ChatEvent npc = Npc("Student", 5, V(2f), "こんにちは", typeof(RootMotion.FinalIK.LookAtIK));
        ChatEvent clerk = Npc("Clerk", 120, Vector3.right, "いらっしゃいませ");
        ShopEnterTrigger door = new GameObject("ShopDoor").AddComponent<ShopEnterTrigger>();
        // Chained assignment sets both flags to true; isOrdered is expected to clear when the
        // player comes back in through the door.
        clerk.ShopMember = clerk.isOrdered = true;
        clerk.ShopEnterINPoint = door;
        // Counts each raise of the clerk's exit-shop event; the test expects exactly one per pass
        // through the door.
        int reentries = 0;
        EventExitShop back = new EventExitShop();
        back.AddListener(() => reentries++);
        Set(clerk, "m_EventExitShop", back);
        RootMotion.FinalIK.LookAtIK ik = npc.GetComponent<RootMotion.FinalIK.LookAtIK>();
        // The solver gets a head bone and the IK starts disabled, so the assertions can see the
        // greeting switch it on and aim it at the player's head.
        ik.solver.head = new RootMotion.FinalIK.IKSolverLookAt.LookAtBone { transform = npc.transform };
        ik.enabled = false;
        Engine.Step();

        Assert.Equal("こんにちは", Greets(npc, player));
        GameObject bubble = npc.GetComponentsInChildren<Text>(true).Last().gameObject;
        Assert.True(bubble.activeSelf && ik.enabled);
        Assert.Same(player.GetComponent<CharacterStatus>().Headtrm, ik.solver.target);
        // Shown only while the player is within 4 m, for as many seconds as the greeting has characters.
        player.transform.position = V(7f);
        Engine.Step();
        Assert.False(bubble.activeSelf);
        player.transform.position = Vector3.zero;
        Engine.Step();
        Assert.True(bubble.activeSelf);
        // The greeting has five characters, so it lasts 5 s: the bubble still exists after 4.85 s
        // and is destroyed once 5.05 s have passed.
        Engine.StepSeconds(4.85f);
        Assert.True(bubble != null);
        Engine.StepSeconds(0.2f);
        Assert.True(bubble == null);

        // Leaving the trigger switches the head IK off again.
        Exit(npc, player);
        Assert.False(ik.enabled);
        // A repeat greeting needs both an exit and time: here the player has left but only about 5
        // s have passed, after the 6 s wait it works, and 11 s later it fails again because there
        // was no exit in between.
        Assert.Null(Greets(npc, player));
        // The clerk greets on its own terms, unaffected by the student's wait.
        Assert.Equal("いらっしゃいませ", Greets(clerk, player));
        Exit(clerk, player);
        Engine.StepSeconds(6f);
        Assert.Equal("こんにちは", Greets(npc, player));
        Engine.StepSeconds(11f);
        Assert.Null(Greets(npc, player));
        // Shop staff greet again (and take orders) only once the player has come back in through the door.
        Assert.Null(Greets(clerk, player));
        // Entering the door raises the exit-shop event once and clears both the door's Enter flag
        // and the clerk's order.
        Enter(door, player);
        Engine.Step();
        Assert.Equal(1, reentries);
        Assert.False(door.Enter || clerk.isOrdered);
        // After the wait the clerk greets again, and the count stays at one, so greeting itself
        // does not raise the event.
        Engine.StepSeconds(11f);
        Assert.Equal("いらっしゃいませ", Greets(clerk, player));
        Assert.Equal(1, reentries);
    }

    [Fact]
    public void GreetingDependsOnTheHourTheVisitorsBodyAndThePlace()
    {
        SystemManager sm = Hub(out GameObject player);
        // 70000 s is 19:26:40. That is past both switch times, 36000 (10:00) and 64800 (18:00), so
        // the second timed greeting is expected.
        sm.GameTime = 70000f;
        // A 10 m box centred at (0,0,20) spans x −5..5 and z 15..25; InSchool stands at its
        // centre, while Outside at (1,0,0) is outside it.
        sm.PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.SchoolIn, Area = new Bounds(V(0f, 20f), Vector3.one * 10f) } };
        ChatEvent timed = Npc("Timed", 6, Vector3.right, "おはよう", typeof(ChatChange));
        ChatChange change = timed.GetComponent<ChatChange>();
        change.ForTime = true;
        // The switch times pair with the greetings by index.
        Set(Set(change, "ChangeTime", new[] { 36000, 64800 }), "strChangeTimeAisatu", new[] { "こんにちは", "こんばんは" });
        // Only the evening greeting has an English entry and the language is English, so the
        // expected text shows the chosen line was also translated.
        Set(Localize.Instance, "Aisatu", new[] { new Localize.Word { Key = "こんばんは", English = "Good evening" } }).CurrentLanguage = "English";
        ChatEvent catLover = Npc("CatLover", 7, Vector3.right, "おはよう");
        catLover.ForCatAtSchool = true;
        catLover.GetComponent<CharacterStatus>().Sex = 1;
        ChatEvent inSchool = Npc("InSchool", 8, V(0f, 20f), "おはよう");
        ChatEvent outside = Npc("Outside", 9, Vector3.right, "おはよう");
        inSchool.ForChildAtSchool = outside.ForChildAtSchool = true;
        new GameObject("ChatManager").AddComponent<ChatManager>();
        Engine.Step();

        Assert.Equal("Good evening", Greets(timed, player));
        // The player's name marks what body the visitor has; either line of each pair is accepted.
        player.name = "nekoS_Player";
        Assert.Contains(Greets(catLover, player), new[] { "何この猫？", "猫ちゃん、元気？" });
        player.name = "Child_Player";
        Assert.Contains(Greets(inSchool, player), new[] { "君、迷子かな？", "ここは子供が来るところじゃねえぞ。" });
        // Outside has the same child flag as InSchool but stands outside the school area, so it
        // keeps its plain greeting.
        Assert.Equal("おはよう", Greets(outside, player));
    }

    [Fact]
    public void HurtNpcCriesOutLikesTheAttackerLessAndRunsAwayWithThoseNearby()
    {
        Hub(out GameObject player);
        ChatEvent npc = Npc("Student", 5, Vector3.right, "おはよう");
        npc.str_Damage = new[] { "Ouch!!" };
        npc.str_DamageHot = new[] { "ふひっ、燃えてるぅ！" };
        CharacterStatus cs = npc.GetComponent<CharacterStatus>();
        // Likability toward the player (ID 0) starts at 20.
        cs.Likability[0] = 20;
        Health health = npc.GetComponent<Health>();
        // Near at x=5 is 4 m from the victim at x=1 and Far is 39 m away; Rival at the origin
        // serves as a second attacker.
        ChatEvent near = Npc("Near", 6, V(5f), ""), far = Npc("Far", 7, V(40f), ""), rival = Npc("Rival", 9, Vector3.zero, "");
        Engine.Step();

        // 7.9 damage from the player: the expected 13 fits the whole part of the damage being
        // subtracted, 20 − 7.
        Assert.Equal("Ouch!!", Says(npc, () => health.Damage(7.9f, Vector3.right, Vector3.zero, 0f, player, npc.gameObject)));
        Assert.Equal(13, cs.Likability[0]);
        Assert.Equal(-10, cs.isMood);
        // The cry also replaces the stored greeting.
        Assert.Equal("Ouch!!", npc.str_Aisatu);
        Assert.Equal(100f, Eye(npc));
        // The victim and Near, 4 m away, are expected to flee, while Far, 39 m away, stays idle.
        Assert.Equal(new[] { Mode.Runaway, Mode.Runaway, Mode.Idle }, new[] { npc, near, far }.Select(c => AI(c.gameObject).isMoveMode));

        // Rival's 5 damage brings its own entry from 0 to −5; the player's entry stays 13.
        health.Damage(5f, Vector3.right, Vector3.zero, 0f, rival.gameObject, npc.gameObject);
        Assert.Equal(-5, cs.Likability[9]);
        // A hit with no attacker still cries out and lowers mood to −20, but changes no
        // likability.
        Assert.Equal("Ouch!!", Says(npc, () => health.Damage(3f, Vector3.right, Vector3.zero, 0f, null, npc.gameObject)));
        Assert.Equal(-20, cs.isMood);
        Assert.Equal(13, cs.Likability[0]);
        // Fire damage picks the hot line over the ordinary one.
        Assert.Equal("ふひっ、燃えてるぅ！", Says(npc, () => npc.OnDamage(player, 1f, DamageVisualization.DamageType.Fire)));
        // Any exception logged during the steps would fail the test here.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void KilledOfficerSaysHisLastWordsSetsThePoliceOnTheKillerAndWaitsToWakeUp()
    {
        SystemManager sm = Hub(out GameObject player);
        // 32400 s is 9:00, already past the 8:00 wake-up time of 28800, so waking is expected on
        // the following day, WakeupDay 1.
        sm.GameTime = 32400f;
        StudentManager school = School(null);
        GameObject k1 = null, k2 = null;
        Engine.Build(() =>
        {
            // Only the first officer has a respawner; the second, 29 m away, is only listed with
            // the police.
            k1 = Chara("Keikan1", 130, Vector3.right, true, typeof(CharacterRespawner));
            k2 = Chara("Keikan2", 131, V(30f), true);
            // The police list holds both officers; killing one is expected to set the other
            // chasing the killer.
            Set(new GameObject("PoliceManager").AddComponent<PoliceManager>(), "Keikans", new List<GameObject> { k1, k2 });
        });
        AI(k1).WakeupON = true;
        AI(k1).WakeupTime = 28800f;
        ChatEvent chat = k1.GetComponent<ChatEvent>();
        Engine.Step();

        // 500 damage is lethal; the last words come out as this line even though no damage lines
        // were set on this character.
        Assert.Equal("Ahhhhhhhh!", Says(chat, () => k1.GetComponent<Health>().Damage(500f, Vector3.right, Vector3.zero, 0f, player, k1)));
        Assert.True(chat.isDied && AI(k1).isSleepDiss);
        Assert.Equal(Mode.Chase, AI(k2).isMoveMode);
        Assert.Same(player.transform, AI(k2).Agent_Target);
        // The school's private WakeUp list is read back to show that the body is queued to wake.
        Assert.Contains(AI(k1), (List<CharacterAI>)Get(school, "WakeUp"));
        Assert.Equal(1, AI(k1).WakeupDay);
        // Talk on approach is switched on only after death, to show that a dead character still
        // greets nobody.
        chat.ComeNearTalk = true;
        Assert.Null(Greets(chat, player));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void IdleNpcMuttersAMonologueLineOnlyWithThePlayerNearAndGossipComesInPairs()
    {
        Hub(out _);
        // With the player at the origin, Near is 5 m away and Far 9 m; A and B stand 2 m apart,
        // close enough to gossip.
        ChatEvent near = Npc("Near", 5, V(-5f), ""), far = Npc("Far", 6, V(9f), "");
        ChatEvent a = Npc("A", 7, V(2f), ""), b = Npc("B", 8, V(2f, 2f), "");
        Set(Localize.Instance, "chat", new[] { new Localize.Word { Key = "おなかすいた。", English = "I'm hungry." } });
        Localize.Instance.CurrentLanguage = "English";
        // Nine monologue lines are read by index, and one of them is the translated entry.
        string[] lines = Enumerable.Range(0, ChatEvent.GetChatHitorigotoMax()).Select(ChatEvent.GetChatHitorigoto).ToArray();
        Assert.Equal(9, lines.Length);
        Assert.Contains("I'm hungry.", lines);
        Engine.Step();

        // Nothing is said in the first 19.5 s; within the next second A speaks, B answers and Near
        // mutters, each captured by nesting Says from the inside out.
        Assert.Null(Says(near, () => Engine.StepSeconds(19.5f)));
        string said = null, replied = null;
        Assert.Contains(Says(near, () => replied = Says(b, () => said = Says(a, () => Engine.StepSeconds(1f)))), lines);
        // The pair talk one topic of the gossip table: A says its line, B answers with the reply.
        Assert.Contains(Enumerable.Range(0, ChatEvent.GetChatZatudanMax()), t => ChatEvent.GetChatZatudan(t, 0) == said && ChatEvent.GetChatZatudan(t, 1) == replied);
        // Far, 9 m away, says nothing over another 41 s.
        Assert.Null(Says(far, () => Engine.StepSeconds(41f)));
    }

    [Fact]
    public void TalkButtonShowsNearACharacterForTwentySecondsAndTalkingGetsItsGreeting()
    {
        SystemManager sm = Hub(out GameObject player);
        // The button starts hidden, and the talk area is expected to show it only for the player
        // object.
        GameObject button = sm.CF2_ButtonTalk = new GameObject("ButtonTalk");
        button.SetActive(false);
        ChatEvent npc = Npc("Student", 5, Vector3.right, "やあ");
        TalkAreaTrigger area = Make<TalkAreaTrigger>("TalkArea", npc.transform);
        // TCharacter is filled in before the area object is switched on.
        Set(area, "TCharacter", npc.gameObject).gameObject.SetActive(true);
        TalkManager talk = new GameObject("TalkManager").AddComponent<TalkManager>();
        CharacterStatus me = player.GetComponent<CharacterStatus>();
        Engine.Step();

        Enter(area, Sensor());
        Assert.False(button.activeSelf);
        // The player's entry shows the button and records the NPC as the player's GiveChara, the
        // one Talk speaks to.
        Enter(area, player);
        Assert.True(button.activeSelf);
        Assert.Same(npc.gameObject, me.GiveChara);
        Assert.Equal("やあ", Says(npc, talk.Talk));
        // The button stays for 20 s after entry: it is on at 19.9 s and off at 20.1 s.
        Engine.StepSeconds(19.9f);
        Assert.True(button.activeSelf);
        Engine.StepSeconds(0.2f);
        Assert.False(button.activeSelf);

        // Entering and then leaving at once hides the button and clears GiveChara, after which
        // Talk produces no greeting.
        Enter(area, player);
        Exit(area, player);
        Assert.False(button.activeSelf);
        Assert.Null(me.GiveChara);
        Assert.Null(Says(npc, talk.Talk));
    }

    [Fact]
    public void ChoosingARowOrdersFromTheSushiChefAndClosesTheChoices()
    {
        SystemManager sm = Hub(out GameObject player);
        // The player stands inside a 10 m Susiya area centred on the origin.
        sm.PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.Susiya, Area = new Bounds(Vector3.zero, Vector3.one * 10f) } };
        Sit sit = player.AddComponent<W.Abilities.Sit>();
        RigidbodyCharacterController controller = player.AddComponent<RigidbodyCharacterController>();
        sit.SetSitObject(Seat("Seat", Vector3.zero));
        sm.SousaCanvas = new GameObject("SousaCanvas");
        GameObject[] rows = { new GameObject("Row1"), new GameObject("Row2") };
        Text[] texts = rows.Select(r => r.AddComponent<Text>()).ToArray();
        sm.SentakuCanvas = Make<SentakusiCommandManager>("SentakuCanvas").gameObject;
        // The choice canvas gets two rows and their labels, which pair by index with str_Sentaku,
        // so row two shows the second item.
        Set(Set(sm.SentakuCanvas.GetComponent<SentakusiCommandManager>(), "Rows", rows), "RowTexts", texts);
        ChatEvent chef = Npc("Chef", 120, Vector3.right, "へいらっしゃい");
        // SitNearTalk and SitNearOrder make a seated player near the chef get asked for an order.
        chef.ShopMember = chef.SitNearTalk = chef.SitNearOrder = true;
        chef.str_SitNearTalk = "ご注文は？";
        chef.str_Sentaku = new[] { "マグロ", "サーモン" };
        List<int> picks = new List<int>();
        EventSentaku ev = new EventSentaku();
        // Records each choice number the event reports.
        ev.AddListener(picks.Add);
        Set(chef, "m_EventSentaku", ev);
        Engine.Step();

        Enter(chef, player);
        Assert.True(controller.TryStartAbility(sit));
        // One frame after sitting, the chef asks, the choice canvas opens and the controls canvas
        // closes.
        Assert.Equal("ご注文は？", Says(chef, () => Engine.Step()));
        Assert.True(sm.SentakuCanvas.activeSelf);
        Assert.False(sm.SousaCanvas.activeSelf);
        Assert.Equal("サーモン", texts[1].text);

        // Choice numbers are 1-based here: pressing 2 on the second row reports 2, the second
        // item.
        rows[1].AddComponent<ButtonSentakuSi>().OnSentakuPress(2);
        Engine.Step();
        Assert.Equal(new[] { 2 }, picks);
        // Ordering sets isOrdered and swaps the two canvases back.
        Assert.True(chef.isOrdered && sm.SousaCanvas.activeSelf);
        Assert.False(sm.SentakuCanvas.activeSelf);
        controller.TryStopAbility(sit);
        Engine.Step();
        controller.TryStartAbility(sit);
        // Standing up and sitting again gives no question over two frames, because the order is
        // already taken.
        Assert.Null(Says(chef, () => Engine.Step(2)));
        Assert.False(sm.SentakuCanvas.activeSelf);
    }

    [Fact]
    public void PresetLikabilityMakesOneNpcWaryAndAnotherFriendlyFromTheStart()
    {
        Hub(out GameObject player);
        ChatEvent foe = null, friend = null;
        Engine.Build(() =>
        {
            // The nested Build puts TargetID and Like on LikeSet together with the NPC, so the
            // preset holds from the start.
            foe = Npc("Foe", 5, Vector3.right, "おはよう", typeof(LikeSet));
            Set(Set(foe.GetComponent<LikeSet>(), "TargetID", 0), "Like", -30);
            friend = Npc("Friend", 6, Vector3.right, "おはよう", typeof(LikeSet));
            Set(Set(friend.GetComponent<LikeSet>(), "TargetID", 0), "Like", 40);
        });
        ChatEvent stranger = Npc("Stranger", 7, Vector3.right, "おはよう");
        // Like1OverAisatu is expected to let Friend, at 40, greet while Stranger, still at 0,
        // stays silent.
        friend.Like1OverAisatu = stranger.Like1OverAisatu = true;
        Engine.Step();

        Assert.Equal(-30, foe.GetComponent<CharacterStatus>().Likability[0]);
        // At −30 toward the player, the foe answers with a warning instead of its greeting and
        // raises its eye shape to 100.
        Assert.Equal("Get away!", Greets(foe, player));
        Assert.Equal(100f, Eye(foe));
        Assert.Equal("おはよう", Greets(friend, player));
        Assert.Null(Greets(stranger, player));
    }

    // ---------------- 7. School life and town population ----------------

    static Move Mv(string title, double from, double to, CharacterAI.Room room = CharacterAI.Room.None, string target = "", Mode mode = Mode.Idle)
    {
        // Decimal hours become hour and minute: 8.5 gives (int)8.5 = 8 hours and Round(510) % 60 =
        // 30 minutes; seconds are always 0.
        System.Func<double, CharacterAI_Time.Times> t = h => new CharacterAI_Time.Times((int)h, (int)System.Math.Round(h * 60) % 60, 0);
        // Both ends use the same conversion; Room defaults to None, the target to empty and the
        // mode to Idle.
        return new Move { Title = title, BeginTimeE = t(from), EndTimeE = t(to), Room = room, TargetName = target, Move = mode };
    }

    static CharacterAI_Set Plan(params Move[] moves)
    {
        // A fresh schedule asset whose AItime holds the moves in the given order.
        CharacterAI_Set set = ScriptableObject.CreateInstance<CharacterAI_Set>();
        set.AItime = moves;
        return set;
    }

    /// <summary>
    /// The same plan object fills all seven days, so a change to it shows on every day.
    /// </summary>
    static CharacterAI_Set[] Week(CharacterAI_Set plan) { return Enumerable.Repeat(plan, 7).ToArray(); }

    static GameObject[] Students(int firstId, int n, bool active)
    {
        // IDs run from firstId in order, names follow the IDs, and every student is placed at the
        // origin.
        return Enumerable.Range(firstId, n).Select(id => Chara("Student" + id, id, Vector3.zero, active)).ToArray();
    }

    // The school (and the settings and HUD it reads at start) with empty classes; setup fills them before Awake.
    static StudentManager School(System.Action<StudentManager> setup)
    {
        StudentManager st = null;
        Engine.Build(() =>
        {
            new GameObject("SettingManager").AddComponent<SettingManager>();
            CanvasInfoManager info = new GameObject("CanvasInfo").AddComponent<CanvasInfoManager>();
            // One Text is shared by the dead and enemy labels.
            info.Text_Dead = info.Text_Enemy = Txt();
            info.ImageDead = new GameObject("ImageDead");
            Set(info, "MessageProcessing", new GameObject("Processing"));
            st = new GameObject("StudentManager").AddComponent<StudentManager>();
            // All six classes start with no students and an empty plan for every day, so setup
            // only replaces what a test needs.
            foreach (string c in new[] { "1_1", "1_2", "2_1", "2_2", "3_1", "3_2" }) Set(Set(st, "Students" + c, new GameObject[0]), "AISet" + c, Week(Plan()));
            Set(st, "textNumberOfStudents", Txt());
            // setup runs last inside the build, after the defaults it may replace.
            if (setup != null) setup(st);
        });
        return st;
    }

    [Fact]
    public void ClassesGetTheWeekdaysScheduleOneClassEveryOneAndAHalfSecondsWithTheCommuteFirst()
    {
        SystemManager sm = Hub(out _);
        // With seven plans, day 8 fits index 8 % 7 = 1, the only day whose plan says Lesson.
        sm.day = 8;
        // 25200 s is 7:00, inside the 7–8.5 commute window.
        sm.GameTime = 25200f;
        GameObject gate = new GameObject("SchoolGate");
        GameObject[] c11 = null, c12 = null;
        // Every day has homeroom from 8:00 to 8:30, then Lesson on day index 1 and Holiday on the
        // others until 12:00.
        CharacterAI_Set[] week = Enumerable.Range(0, 7).Select(d => Plan(Mv("Homeroom", 8, 8.5), Mv(d == 1 ? "Lesson" : "Holiday", 8.5, 12))).ToArray();
        School(st =>
        {
            // Class 1_1 gets 16 inactive students with IDs 1–16, and class 1_2 gets one with ID
            // 17.
            Set(Set(st, "Students1_1", c11 = Students(1, 16, false)), "AISet1_1", week);
            Set(Set(st, "Students1_2", c12 = Students(17, 1, false)), "AISet1_2", week);
            // Only the first student has a commute, walking to the object named SchoolGate.
            c11[0].AddComponent<GotoSchoolAIset>().GotoSchoolAI = Plan(Mv("GotoSchool", 7, 8.5, target: "SchoolGate", mode: Mode.Goto));
        });
        Engine.Step();

        CharacterAI commuter = AI(c11[0]);
        // On the first frame only the commuter is active, and its WakeupTime is set to the current
        // time.
        Assert.True(c11[0].activeSelf && !c11[1].activeSelf);
        Assert.Equal("GotoSchool", commuter.AItitle);
        Assert.Equal(Mode.Goto, commuter.isMoveMode);
        Assert.Same(gate.transform, commuter.Agent_Target);
        Assert.Equal(25200f, commuter.WakeupTime);
        // Class 1_2 comes on between 1.45 s and 1.55 s. By then class 1_1 is on except index 14,
        // which also stays off at the full count in the thinning test.
        Engine.StepSeconds(1.45f);
        Assert.False(c12[0].activeSelf);
        Engine.StepSeconds(0.1f);
        Assert.True(c12[0].activeSelf);
        Assert.Equal(new[] { 14 }, Enumerable.Range(0, 16).Where(i => !c11[i].activeSelf));

        // 30700 s is 8:31:40, just past homeroom, so every active student should be in Lesson.
        sm.GameTime = 30700f;
        Engine.Step(2);
        Assert.All(c11.Where(c => c.activeSelf).Concat(c12), c => Assert.Equal("Lesson", AI(c).AItitle));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StudentButtonsThinTheClassStepByStepAndShowTheCount()
    {
        Hub(out _).isLowMemory = true;
        GameObject[] c11 = null;
        // The students are built active, so the count starts from the full class.
        StudentManager st = School(x => Set(x, "Students1_1", c11 = Students(1, 16, true)));
        Text label = (Text)Get(st, "textNumberOfStudents");
        new GameObject("SoundManager").AddComponent<SoundManager>();
        ButtonSetting buttons = new GameObject("Buttons").AddComponent<ButtonSetting>();
        Engine.Step();

        // Each press lowers the count by one step and turns students off in a fixed order: 14
        // first, then 1 and 3, until nine remain.
        buttons.OnClick_StudentsMinus();
        Assert.Equal("(15)", label.text);
        Assert.False(c11[14].activeSelf);
        buttons.OnClick_StudentsMinus();
        Assert.Equal("(13)", label.text);
        Assert.False(c11[1].activeSelf || c11[3].activeSelf);
        buttons.OnClick_StudentsMinus();
        buttons.OnClick_StudentsMinus();
        Assert.Equal(StudentManager.HowMany.VeryLittle, st.NumberOfStudents);
        Assert.Equal("(9)", label.text);
        Assert.Equal(9, c11.Count(c => c.activeSelf));

        // A knocked-out student waiting to wake up is not brought back by the count.
        AI(c11[5]).isSleepDiss = true;
        // One press up restores the count to 13; student 7 comes back, but student 5, asleep,
        // stays off.
        buttons.OnClick_StudentsPlus();
        Assert.Equal("(13)", label.text);
        Assert.True(c11[7].activeSelf && !c11[5].activeSelf);
        // Four more presses reach Max, whose label carries a prefix and 15, with index 14 still
        // off.
        for (int i = 0; i < 4; i++) buttons.OnClick_StudentsPlus();
        Assert.Equal(StudentManager.HowMany.Max, st.NumberOfStudents);
        Assert.Equal("最大(15)", label.text);
        Assert.False(c11[14].activeSelf);
    }

    [Fact]
    public void MemorySaveModeDestroysTheThinnedStudentsAtStartAndHidesTheCountPanel()
    {
        // The MemorySave key is saved before the scene is built, so it is already stored when the
        // school starts.
        ES3.Save("MemorySave", true);
        Hub(out _).isLowMemory = true;
        GameObject[] c11 = null;
        SystemSettingManager settings = null;
        StudentManager st = School(x =>
        {
            // The other five classes hold 16 plain objects each.
            foreach (string c in new[] { "1_2", "2_1", "2_2", "3_1", "3_2" }) Set(x, "Students" + c, Enumerable.Range(0, 16).Select(i => new GameObject(c + i)).ToArray());
            Set(x, "Students1_1", c11 = Students(1, 16, false));
            settings = new GameObject("SystemSetting").AddComponent<SystemSettingManager>();
            settings.StudentNumPanel = new GameObject("StudentNumPanel");
            settings.ZZZToggle = new GameObject("ZZZ").AddComponent<Toggle>();
        });
        Engine.Step(2);

        // The seven indices the thinning test hides are destroyed here instead, so the array slots
        // and the test's own references both read as null, leaving 9 of 16.
        Assert.All(new[] { 1, 3, 5, 7, 11, 13, 14 }, i => Assert.True(st.Students1_1[i] == null && c11[i] == null));
        Assert.Equal(9, st.Students1_1.Count(c => c != null));
        Assert.False(settings.StudentNumPanel.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void KnockedOutStudentGetsUpNextMorningAtItsWakeUpPlaceBackOnTheClassSchedule()
    {
        SystemManager sm = Hub(out GameObject player);
        // 45000 s is 12:30, inside the 12–13 Lunch move.
        sm.GameTime = 45000f;
        GameObject s = null, clerk = null;
        School(x =>
        {
            s = Chara("Student3", 3, V(3f), true, typeof(CharacterRespawner));
            clerk = Chara("Clerk", 120, V(-3f), true, typeof(CharacterRespawner));
            Set(Set(x, "Students1_1", new[] { s }), "AISet1_1", Week(Plan(Mv("Lesson", 8, 12), Mv("Lunch", 12, 13))));
        });
        s.GetComponent<CharacterStatus>().ClassRoom = 11;
        CharacterAI ai = AI(s), clerkAI = AI(clerk);
        ai.WakeupON = clerkAI.WakeupON = true;
        // The student wakes at 8:00 (28800) at x=10, and the clerk at 20:00 (72000) at x=−10.
        ai.WakeupTime = 28800f;
        clerkAI.WakeupTime = 72000f;
        ai.WakeupPos = V(10f);
        clerkAI.WakeupPos = V(-10f);
        Health health = s.GetComponent<Health>(), clerkHealth = clerk.GetComponent<Health>();
        Engine.Step(2);
        Assert.Equal("Lunch", ai.AItitle);

        // Killed at 12:30, past 8:00, so the wake-up falls on the next day.
        health.Damage(500f, V(3f), Vector3.zero, 0f, player, s);
        Assert.Equal(1, ai.WakeupDay);
        // 86399 s is 23:59:59; the clerk is killed after one more second of steps and is also
        // expected to wake the next day.
        sm.GameTime = 86399f;
        Engine.StepSeconds(1f);
        clerkHealth.Damage(500f, V(-3f), Vector3.zero, 0f, player, clerk);
        Assert.Equal(1, clerkAI.WakeupDay);
        // At 28700 s, 100 s before 8:00, the student is still down after one second of steps and
        // up after the next.
        sm.GameTime = 28700f;
        Engine.StepSeconds(1f);
        Assert.False(health.IsAlive());
        Engine.StepSeconds(1f);
        Assert.True(health.IsAlive());
        // It rises at its wake-up spot with its death and sleep flags cleared, and goes back on
        // the 8–12 Lesson.
        Assert.Equal(V(10f), s.transform.position);
        Assert.False(s.GetComponent<ChatEvent>().isDied || ai.isSleepDiss);
        Assert.Equal("Lesson", ai.AItitle);
        // The clerk waits for its own later time, then rises at x=−10 just after 72001.
        Assert.False(clerkHealth.IsAlive());
        sm.GameTime = 72001f;
        Engine.StepSeconds(0.5f);
        Assert.True(clerkHealth.IsAlive());
        Assert.Equal(V(-10f), clerk.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SkipAiHidesStudentsAndTeachersNobodySeesUntilThePlayerComesNear()
    {
        Hub(out GameObject player).isLowMemory = true;
        GameObject seen = null, unseen = null, teacher = null;
        School(x =>
        {
            // Seen is 5 m from the player, Unseen 50 m along x, and the teacher 60 m along z.
            Set(x, "Students1_1", new[] { seen = Chara("Seen", 1, V(5f), true), unseen = Chara("Unseen", 2, V(50f), true) });
            x.Teacher_Kokugo = teacher = Chara("Teacher", 110, V(0f, 60f), true);
        });
        Toggle toggle = new GameObject("SkipAIToggle").AddComponent<Toggle>();
        ToggleSetting setting = toggle.gameObject.AddComponent<ToggleSetting>();
        Engine.Step();
        // Only the two far characters are reported invisible, through the IsRendered on their mesh
        // child.
        Send(unseen.GetComponentInChildren<IsRendered>(), "OnBecameInvisible", null);
        Send(teacher.GetComponentInChildren<IsRendered>(), "OnBecameInvisible", null);
        SaveGameManager saves = new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
        // The save manager stays disabled; the test reads only its SkipAI flag.
        saves.enabled = false;

        toggle.isOn = true;
        // Turning skip-AI on hides the meshes of characters reported invisible, while Seen keeps
        // its mesh.
        setting.OnToggleSkipAION();
        Assert.True(saves.SkipAI && AI(seen).Mesh.activeSelf);
        Assert.False(AI(unseen).Mesh.activeSelf || AI(teacher).Mesh.activeSelf);
        // At x=40 the player is 10 m from Unseen, which reappears within 0.3 s; the teacher, about
        // 72 m away, stays hidden.
        player.transform.position = V(40f);
        Engine.StepSeconds(0.3f);
        Assert.True(AI(unseen).Mesh.activeSelf);
        Assert.False(AI(teacher).Mesh.activeSelf);
    }

    static SitObject Seat(string name, Vector3 pos)
    {
        SitObject seat = new GameObject(name).AddComponent<SitObject>();
        seat.transform.position = pos;
        return seat;
    }

    [Fact]
    public void StudentTakesItsOwnChairInEachRoomWhenTheLessonStarts()
    {
        SystemManager sm = Hub(out _);
        // 32400 s is 9:00, the start of the Music move.
        sm.GameTime = 32400f;
        ChairManager chairs = new GameObject("ChairManager").AddComponent<ChairManager>();
        chairs.OngakuChair = new SitObject[16];
        // 117 slots reach index 116, the highest classroom chair in the assertions.
        chairs.ClassroomChair = new SitObject[117];
        chairs.PCChair = new SitObject[16];
        // Student 20 is expected in music chair 3 and classroom chair 24; both fit the mapping
        // checked at the end, 20 − 17 = 3 and 20 + 4 = 24.
        SitObject music = chairs.OngakuChair[3] = Seat("Music3", V(0f, 10f));
        SitObject classroom = chairs.ClassroomChair[24] = Seat("Class24", V(0f, 20f));
        GameObject s = null;
        Engine.Build(() => s = Chara("Student20", 20, V(0f, 10f), true, typeof(CharacterAI_Time)));
        // The moves are handed straight to the character, without a school.
        s.GetComponent<CharacterAI_Time>().SetNextMove(new[] { Mv("Music", 9, 10, CharacterAI.Room.Ongaku), Mv("Homeroom", 10, 11, CharacterAI.Room.Classroom) });
        Sit sit = s.GetComponent<Sit>();
        // Within half a second the student sits in its own music chair, also recorded as MySeat.
        Engine.StepSeconds(0.5f);

        Assert.True(sit.IsActive);
        Assert.Same(music, sit.m_SitObject);
        Assert.Same(music, s.GetComponent<CharacterStatus>().MySeat);
        // 36001 s is just past 10:00: the student stands up and heads for its classroom chair.
        sm.GameTime = 36001f;
        Engine.StepSeconds(0.5f);
        Assert.False(sit.IsActive);
        Assert.Equal(Mode.Goto, AI(s).isMoveMode);
        Assert.Same(classroom.transform, AI(s).Agent_Target);

        chairs.PCChair[15] = Seat("PC15", Vector3.zero);
        // ID 96 maps to PC chair 15, the last of its 16 slots.
        Assert.Same(chairs.PCChair[15], chairs.IDCheck(96, CharacterAI.Room.PC));
        // The classroom numbers fit four extra seats after each group of 16 IDs: 17 → 21, 33 → 41,
        // 96 → 116, while 1, 16 and 120 keep their numbers.
        Assert.Equal(new[] { 1, 16, 21, 41, 116, 120 }, new[] { 1, 16, 17, 33, 96, 120 }.Select(chairs.GetIDClassroomChair));
        // Room None has no chair.
        Assert.Null(chairs.IDCheck(5, CharacterAI.Room.None));
    }

    [Fact]
    public void SeatAndBedZonesLetThePlayerSitOrSleepAndKeepThemWhileInUse()
    {
        Hub(out GameObject player);
        Sit sit = player.AddComponent<W.Abilities.Sit>();
        Sleep sleep = player.AddComponent<Sleep>();
        GameObject prompt = sleep.m_TextIndicator = new GameObject("SleepPrompt");
        // The prompt starts hidden; the bed zone is expected to show it.
        prompt.SetActive(false);
        RigidbodyCharacterController controller = player.AddComponent<RigidbodyCharacterController>();
        SitObject bench = Seat("Bench", Vector3.right);
        int events = 0;
        bench.SitEvent.AddListener(() => events++);
        SitTrigger benchZone = Make<SitTrigger>("BenchZone");
        // SitEventInstant on the zone is expected to fire the bench's SitEvent once the sit
        // starts.
        Set(benchZone, "Sitobj", bench).SitEventInstant = true;
        benchZone.gameObject.SetActive(true);
        GameObject bed = new GameObject("Bed");
        bed.SetActive(false);
        bed.AddComponent<SleepObject>();
        SleepTrigger bedZone = bed.AddComponent<SleepTrigger>();
        // The bed is switched on only after both of its components are in place.
        bed.SetActive(true);
        Engine.Step();

        // Entering the bench zone hands its SitObject to the player's Sit ability.
        Enter(benchZone, player);
        Assert.Same(bench, sit.m_SitObject);
        Assert.True(controller.TryStartAbility(sit));
        Engine.Step();
        Assert.Equal(1, events);
        // Sitting moves the player onto the bench at x=1 and fires the event once.
        Assert.Equal(Vector3.right, player.transform.position);
        // Leaving the zone while seated keeps the seat; only leaving after standing clears it, and
        // then sitting fails.
        Exit(benchZone, player);
        Assert.Same(bench, sit.m_SitObject);
        controller.TryStopAbility(sit);
        Exit(benchZone, player);
        Assert.Null(sit.m_SitObject);
        Assert.False(bench.SitEventInstantON || controller.TryStartAbility(sit));

        // The bed zone shows the prompt and allows Sleep, which parents the player under the bed;
        // after leaving, the prompt hides and Sleep can't start.
        Enter(bedZone, player);
        Engine.Step();
        Assert.True(prompt.activeSelf);
        Assert.True(controller.TryStartAbility(sleep));
        Assert.Same(bed.transform, player.transform.parent);
        controller.TryStopAbility(sleep);
        Exit(bedZone, player);
        Engine.Step();
        Assert.False(prompt.activeSelf || controller.TryStartAbility(sleep));
    }

    [Fact]
    public void GymZonesSetTheActionButtonAndThePropsWarpBackWhenSeen()
    {
        Hub(out GameObject player);
        GenericAction action = player.AddComponent<GenericAction>();
        GameObject prompt = action.m_TextIndicator = new GameObject("ActionPrompt");
        prompt.SetActive(false);
        action.m_text = Txt();
        RigidbodyCharacterController controller = player.AddComponent<RigidbodyCharacterController>();
        DanbelTrigger gym = new GameObject("DumbbellZone").AddComponent<DanbelTrigger>();
        ActionTrigger counter = Make<ActionTrigger>("SushiZone");
        Set(counter, "atype", GenericAction.Type.EatSushi).gameObject.SetActive(true);
        Engine.Step();

        // The dumbbell zone selects Danberu, shows the prompt and writes the type's name into the
        // label.
        Enter(gym, player);
        Engine.Step();
        Assert.Equal(GenericAction.Type.Danberu, action.type);
        Assert.True(prompt.activeSelf);
        Assert.Equal("Danberu", action.m_text.text);
        Assert.True(controller.TryStartAbility(action));
        controller.TryStopAbility(action);
        // A second zone overrides the type, and leaving it resets to None even though the player
        // never left the dumbbell zone, so the action can't start.
        Enter(counter, player);
        Assert.Equal(GenericAction.Type.EatSushi, action.type);
        Exit(counter, player);
        Assert.Equal(GenericAction.Type.None, action.type);
        Assert.False(controller.TryStartAbility(action));
        Enter(gym, player);
        // Leaving the dumbbell zone also resets the type and hides the prompt.
        Exit(gym, player);
        Engine.Step();
        Assert.Equal(GenericAction.Type.None, action.type);
        Assert.False(prompt.activeSelf);

        Rigidbody bell = new GameObject("Dumbbell").AddComponent<Rigidbody>();
        bell.transform.position = new Vector3(5f, 2f, 3f);
        bell.velocity = Vector3.right;
        Transform spot = new GameObject("DumbbellSpot").transform;
        spot.position = Vector3.up;
        DeskObjManager desk = Make<DeskObjManager>("DeskObjManager");
        // Props and their home points pair by index.
        Set(Set(desk, "DanbelKickBoxingObjs", new[] { bell.transform }), "DanbelKickBoxingPoints", new[] { spot }).gameObject.SetActive(true);
        // A gym mesh becoming visible sends the dumbbell back to its point at (0,1,0) and stops
        // it.
        Send(new GameObject("GymMesh").AddComponent<ObjWarpOnRender>(), "OnBecameVisible", null);
        Assert.Equal(Vector3.up, bell.transform.position);
        Assert.Equal(Vector3.zero, bell.velocity);
    }

    [Fact]
    public void RoomInteriorsShowOnlyWhileThePlayerOrCameraIsInTheirZone()
    {
        // Static fields outlive a single test, so every static bool on SystemManager is reset to
        // false and the bike-parking array is replaced first.
        foreach (System.Reflection.FieldInfo f in typeof(SystemManager).GetFields().Where(f => f.IsStatic && f.FieldType == typeof(bool))) f.SetValue(null, false);
        SystemManager.Visible_SchlTyurinCollHits = new bool[10];
        SystemManager sm = Hub(out GameObject player);
        // Eighteen rooms match by index the eighteen named zones below.
        GameObject[] rooms = sm.VisibleRooms = Enumerable.Range(0, 18).Select(i => new GameObject("Room" + i)).ToArray();
        GameObject[] bikes = sm.VisibleTyurin = new[] { new GameObject("Bikes0"), new GameObject("Bikes1") };
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" }, sensor = Sensor();
        cam.AddComponent<SphereCollider>();
        // In the order of the rooms: the shop shelves, the gym, 1F, 2F, 3F, the toilets.
        string[] names = { "ConvenienceHitColliders", "ConvenienceHitColliders", "GymDoor", "GymNakaKagu", "Schl1F1", "Schl1F2", "Schl1F3", "Schl1F4",
            "Schl2F1", "Schl2F2", "Schl2F3", "Schl2F4", "Schl3F1", "Schl3F2", "Schl3F3", "SchlToire1F", "SchlToire2F", "SchlToire3F" };
        // Each zone type is found by name, EnterArea plus the suffix, in EnterArea's assembly.
        Component[] zones = names.Select(n => new GameObject(n).AddComponent(typeof(EnterArea).Assembly.GetType("EnterArea" + n))).ToArray();
        ((EnterAreaConvenienceHitColliders)zones[1]).num = 2;
        EnterAreaSchlTyurinUnVisibleHitColliders parking = new GameObject("Parking").AddComponent<EnterAreaSchlTyurinUnVisibleHitColliders>();
        // num 1 targets bike group 1, so group 0 should stay hidden.
        parking.num = 1;
        // who picks the visitor each zone should react to: the camera for index 12 (Schl3F1) and
        // 19 (the station), the player otherwise. other picks a wrong visitor: the player for
        // those two, the tagged sensor for the two shop zones, and the camera for the rest.
        System.Func<int, GameObject> who = i => i == 12 || i == 19 ? cam : player, other = i => i == 12 || i == 19 ? player : i < 2 ? sensor : cam;
        // EnterArea calls SystemManager.VisibleArea with the camera; the generic zones show or hide their object for the player.
        GameObject hall = new GameObject("Hall");
        // The hall starts hidden, so showing it proves the station zone worked.
        hall.SetActive(false);
        sm.VisibleAreas = new[] { new SystemManager.AreaObjects { AreaName = "Station", Objs = new[] { new GameObject("Platform"), hall } } };
        EnterArea station = new GameObject("StationArea").AddComponent<EnterArea>();
        station.AreaName = "Station";
        station.num = 1;
        EnterTriggerObjActive shut = new GameObject("ShutZone").AddComponent<EnterTriggerObjActive>();
        shut.obj = new GameObject("Curtain");
        // With both flags off, the shut zone hides its curtain on entry and leaves it hidden on
        // exit.
        shut.In_Active = shut.Exit = false;
        EnterVisibleTrigger show = new GameObject("ShowZone").AddComponent<EnterVisibleTrigger>();
        show.Obj = new GameObject("Sign");
        zones = zones.Concat(new Component[] { parking, station, shut, show }).ToArray();
        Engine.Step();
        // The show zone's sign is hidden at start.
        Assert.False(show.Obj.activeSelf);

        // Wrong visitors change nothing over 30 frames.
        for (int i = 0; i < zones.Length; i++) Enter(zones[i], other(i));
        Engine.Step(30);
        Assert.DoesNotContain(rooms.Concat(bikes).Append(hall).Append(show.Obj), r => r.activeSelf);
        // The right visitors show every room, the hall and the sign, but only bike group 1.
        for (int i = 0; i < zones.Length; i++) Enter(zones[i], who(i));
        Engine.Step(30);
        Assert.All(rooms.Append(hall).Append(show.Obj), r => Assert.True(r.activeSelf, r.name));
        Assert.True(bikes[1].activeSelf && !bikes[0].activeSelf && !shut.obj.activeSelf);
        // Leaving hides everything again, and the curtain stays hidden.
        for (int i = 0; i < zones.Length; i++) Exit(zones[i], who(i));
        Engine.Step(30);
        Assert.DoesNotContain(rooms.Concat(bikes).Append(hall).Append(show.Obj).Append(shut.obj), r => r.activeSelf);
    }

    static DoorOpen Door(string name, DoorOpen.OpenType type)
    {
        DoorOpen d = Make<DoorOpen>(name);
        // The portal starts closed; opening the door is expected to open it.
        d.gameObject.AddComponent<OcclusionPortal>().open = false;
        d.openType = type;
        d.DoorL = new GameObject("L");
        d.DoorR = new GameObject("R");
        d.DoorL.transform.SetParent(d.transform, false);
        d.DoorR.transform.SetParent(d.transform, false);
        // The leaves start at x = −0.5 and +0.5.
        d.DoorL.transform.localPosition = V(-0.5f);
        d.DoorR.transform.localPosition = V(0.5f);
        d.gameObject.SetActive(true);
        return d;
    }

    [Fact]
    public void AutomaticDoorOpensForBodiesAndClosesWhenTheLastOneLeaves()
    {
        SystemManager sm = Hub(out GameObject player);
        DoorOpen door = Door("Door", DoorOpen.OpenType.Slide), gate = Door("Gate", DoorOpen.OpenType.Rotate);
        gate.moveXYZ = DoorOpen.XYZ.Y;
        DoorOpen shop = Make<DoorOpen>("ShopDoor");
        Animator anim = shop.gameObject.AddComponent<Animator>();
        // With ScriptAnimationON off, this door is expected to drive the Animator's Open bool
        // instead of moving leaves.
        shop.ScriptAnimationON = false;
        shop.gameObject.SetActive(true);
        // A tagged car with a collider counts as a body at the door.
        GameObject car = new GameObject("Car") { tag = "Car" };
        car.AddComponent<BoxCollider>();
        OcclusionPortal portal = door.GetComponent<OcclusionPortal>();
        Transform left = door.DoorL.transform;
        Engine.Step();

        Enter(door, player);
        Engine.StepSeconds(1f);
        // Once open, the slide leaves swap sides: left at +0.5 and right at −0.5.
        Assert.Equal(V(0.5f), left.localPosition);
        Assert.Equal(V(-0.5f), door.DoorR.transform.localPosition);
        Assert.True(portal.open);
        // The door counts who is inside: it stays open after the player leaves because the car is
        // still there.
        Enter(door, car);
        Exit(door, player);
        Engine.StepSeconds(1f);
        Assert.Equal(V(0.5f), left.localPosition);
        Exit(door, car);
        Engine.StepSeconds(1f);
        // Once the last body leaves, the door closes, the portal shuts and the hub's DoorAnimeObjs
        // list is empty again.
        Assert.Equal(V(-0.5f), left.localPosition);
        Assert.False(portal.open);
        Assert.Empty((System.Collections.IList)Get(sm, "DoorAnimeObjs"));
        // Nobody is near any more (the player warped away without leaving): the door closes by itself.
        Enter(door, player);
        // With no exit, the door is still open after 3 s and closed by 6 s.
        Engine.StepSeconds(3f);
        Assert.Equal(V(0.5f), left.localPosition);
        Engine.StepSeconds(3f);
        Assert.Equal(V(-0.5f), left.localPosition);

        Enter(gate, player);
        Engine.StepSeconds(1f);
        // The gate turns about Y: left to 95° and right to 265°, which is −95°.
        Assert.Equal(95f, gate.DoorL.transform.localEulerAngles.y, 3);
        Assert.Equal(265f, gate.DoorR.transform.localEulerAngles.y, 3);
        gate.DoorCloseInstant();
        Engine.Step();
        Assert.Equal(0f, gate.DoorL.transform.localEulerAngles.y, 3);
        Enter(shop, player);
        // The shop door sets Open on entry and clears it on exit.
        Assert.True(anim.GetBool("Open"));
        Exit(shop, player);
        Assert.False(anim.GetBool("Open"));
    }

    [Fact]
    public void CalmMobsMoveToTheNewAreasSpotsOneEveryFiftiethOfASecond()
    {
        SystemManager sm = Hub(out GameObject player);
        // The Yuhodo area is a 20 m box centred at x=100.
        sm.PlaceAreas = new[] { new SystemManager.PlaceArea { ID = SystemManager.PlaceID.Yuhodo, Area = new Bounds(V(100f), Vector3.one * 20f) } };
        GameObject[] mobs = null;
        CharacterAI[] spots = null;
        Engine.Build(() =>
        {
            mobs = Enumerable.Range(0, 3).Select(i => Chara("Mob" + i, 140 + i, V(0f, i), true)).ToArray();
            // Three inactive patrolling spot characters at x=100, 3 m apart, each with its own
            // greeting and ID −1.
            spots = Enumerable.Range(0, 3).Select(i => AI(Chara("Walkway" + i, -1, V(100f, i * 3f), false))).ToArray();
            foreach (CharacterAI a in spots)
            {
                a.Patrol = true;
                a.GetComponent<ChatEvent>().str_Aisatu = "いい天気" + a.name;
            }
            MobPeopleManager m = new GameObject("MobPeopleManager").AddComponent<MobPeopleManager>();
            m.Mobs = mobs;
            // All three area lists share the same spots.
            m.AI_Yuhodo = m.AI_Jutaku = m.AI_Yuenchi = spots;
        });
        Engine.Step();
        // Mob 1 runs away, so it is not calm and must stay where it is.
        AI(mobs[1]).RunawayStart();

        // With the player in the area, the place changes and calm mobs take the spots in order,
        // copying Patrol and the greeting.
        player.transform.position = V(100f);
        // Frames are stepped until mob 0 arrives, at most 31.
        for (int f = 0; f < 31 && mobs[0].transform.position.x < 100f; f++) Engine.Step();
        Assert.Equal(SystemManager.PlaceID.Yuhodo, sm.m_CharaPlace);
        Assert.Equal(spots[0].transform.position, mobs[0].transform.position);
        Assert.True(AI(mobs[0]).Patrol);
        Assert.Equal("いい天気Walkway0", mobs[0].GetComponent<ChatEvent>().str_Aisatu);
        // Mob 2 has not arrived when mob 0 has, is there 0.15 s later, and mob 1 never leaves
        // (0,0,1).
        Assert.NotEqual(spots[2].transform.position, mobs[2].transform.position);
        Engine.StepSeconds(0.15f);
        Assert.Equal(spots[2].transform.position, mobs[2].transform.position);
        Assert.Equal(V(0f, 1f), mobs[1].transform.position);
    }

    [Fact]
    public void CharactersAreSwitchedOnOnePerFrameAndMobsWalkThePathIntoTheSchool()
    {
        GameObject[] chars = Enumerable.Range(0, 3).Select(i => new GameObject("Chara" + i)).ToArray();
        foreach (GameObject c in chars) c.SetActive(false);
        CharacterActiveManager starter = Make<CharacterActiveManager>("CharacterActiveManager");
        // The three characters start inactive; the starter turns on one per frame and then
        // disables itself.
        Set(starter, "ActiveCharacters", chars).gameObject.SetActive(true);
        // A path named SchoolIN1 with two points, (0,0,10) then (10,0,10).
        GameObject path = new GameObject("SchoolIN1", typeof(SWS.BezierPathManager));
        foreach (Vector3 p in new[] { V(0f, 10f), V(10f, 10f) })
        {
            Transform point = new GameObject("Point").transform;
            point.SetParent(path.transform, false);
            point.position = p;
        }
        GameObject mob = new GameObject("Mob", typeof(SWS.splineMove), typeof(MobWayPointSearch));

        Engine.Step();
        Assert.Equal(new[] { true, false, false }, chars.Select(c => c.activeSelf));
        Engine.Step();
        Assert.Equal(new[] { true, true, false }, chars.Select(c => c.activeSelf));
        Engine.Step();
        Assert.True(chars[2].activeSelf && !starter.enabled);

        // After 3 s the mob is at (0,0,9), short of the first point; after 4 s more it has reached
        // the last point.
        mob.GetComponent<MobWayPointSearch>().NextWayPoint();
        Engine.StepSeconds(3f);
        Assert.Equal(V(0f, 9f), mob.transform.position);
        Engine.StepSeconds(4f);
        Assert.Equal(V(10f, 10f), mob.transform.position);
    }

    // A playable body as the player and the "CharaPlayer..." prefabs hold one: the kit's parts on a rig.
    static GameObject Body(GameObject go)
    {
        Transform p = go.transform;
        // Each bone is parented under the previous one, giving the chain
        // root/Hips/Spine/Chest/Neck/Head.
        foreach (string bone in new[] { "root", "Hips", "Spine", "Chest", "Neck", "Head" })
        {
            Transform b = new GameObject(bone).transform;
            b.SetParent(p, false);
            p = b;
        }
        foreach (System.Type t in new[] { typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(CharacterStatus), typeof(CharacterAI),
            typeof(UnityEngine.AI.NavMeshAgent), typeof(W.NavMeshAgentBridge), typeof(W.RigidbodyCharacterController), typeof(W.AnimatorMonitor), typeof(W.Inventory),
            typeof(Opsive.ThirdPersonController.Input.ControlFreak2Input), typeof(W.ControllerHandler), typeof(W.InventoryHandler), typeof(W.CharacterHealth),
            typeof(W.CharacterRespawner), typeof(W.CharacterIK), typeof(ChatEvent), typeof(RagdollGenerater), typeof(W.Abilities.Sit),
            typeof(Opsive.ThirdPersonController.Integrations.EVP.DriveEdyVehicle), typeof(GenericAction), typeof(W.Abilities.PickupItem), typeof(Fly), typeof(Dive),
            typeof(W.Abilities.Swim), typeof(Die), typeof(W.Abilities.Ride), typeof(SegwayRide), typeof(Sleep), typeof(Carry), typeof(EnemyHitTrigger) }) go.AddComponent(t);
        return go;
    }

    // The player's own body (a jet pack on the back, the face on the head) and the camera following it.
    static void Dress(GameObject p)
    {
        // The camera carries the wrapper CameraController that the changing-room test looks up.
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.AddComponent<W.CameraController>();
        Animator a = Body(p).GetComponent<Animator>();
        // The name Boku matches the file name recorded for slot 0.
        p.name = "Boku";
        Transform jet = new GameObject("JetPack").transform;
        jet.SetParent(a.GetBoneTransform(HumanBodyBones.Spine), false);
        new GameObject("JetPackFire").AddComponent<JetPackFireN.JetPackFire>().transform.SetParent(jet, false);
        new GameObject("JetPack").AddComponent<JetPackOpenClose>().transform.SetParent(jet, false);
        // The face sits under the Head bone; after the change back, its local position is expected
        // to equal m_CharacterFacePos[0].
        new GameObject("face").transform.SetParent(a.GetBoneTransform(HumanBodyBones.Head), false);
    }

    [Fact]
    public void ChangingRoomPutsThePlayerInACostumeAndBackWithCompanionsFollowingTheNewBody()
    {
        // The two bodies are registered under the paths that the zones load.
        Resources.Register("CharaPlayerBoy/Gym", Body(Engine.CreatePrefab("Gym")));
        Resources.Register("CharaPlayerBoy/Boku", Body(Engine.CreatePrefab("Boku")));
        SystemManager sm = Hub(out GameObject player, Dress);
        GameObject friend = null, other = new GameObject("OtherExit");
        ChangeClothTrigger costume = null, back = null;
        Engine.Build(() =>
        {
            new GameObject("Scheduler").AddComponent<W.Scheduler>();
            sm.m_CameraController = Object.FindObjectOfType<W.CameraController>();
            sm.UI_Canvas = new GameObject("UI_Canvas");
            sm.m_HealthMonitor = new GameObject("HealthMonitor").AddComponent<Opsive.ThirdPersonController.UI.HealthMonitor>();
            sm.BlobShadow = new GameObject("BlobShadow");
            new GameObject("SaveGameManager").AddComponent<SaveGameManager>().enabled = false;
            // The clip se_shield2 is expected to play on each change.
            Set(new GameObject("SoundManager").AddComponent<SoundManager>(), "seClips", new[] { new AudioClip("se_shield2", 1f) });
            friend = Chara("Friend", 2, V(2f), true);
            costume = new GameObject("CostumeZone").AddComponent<ChangeClothTrigger>();
            back = new GameObject("BackZone").AddComponent<ChangeClothTrigger>();
            back.gameObject.SetActive(false);
            // The costume zone loads Gym and, once left, shows the back zone and hides OtherExit;
            // the back zone restores Boku and opens nothing.
            Set(Set(Set(costume, "ObjFileName", new[] { "CharaPlayerBoy/Gym", "" }), "NextTrigger", new[] { back.gameObject }), "HideTrigger", new[] { other });
            Set(Set(Set(Set(back, "Restore", true), "ObjFileName", new[] { "CharaPlayerBoy/Boku", "" }), "NextTrigger", new GameObject[0]), "HideTrigger", new GameObject[0]);
        });
        sm.ChangeCharacter[0] = player;
        sm.m_CharacterFileName[0] = "Boku";
        sm.m_CharacterFacePos[0] = new Vector3(0f, 0.05f, 0.02f);
        CharacterAI guard = AI(friend);
        // Friend guards the player and is listed among the player's defenders, so it is expected
        // to follow each new body.
        guard.DefendHuman = true;
        guard.DefendCharacter = player;
        guard.ChangeMoveMode(Mode.Defend);
        player.GetComponent<CharacterStatus>().DefenderChara.Add(friend);
        Engine.Step();

        // The change happens on entry: a Gym clone becomes the hub's character, tagged Player.
        Enter(costume, player);
        GameObject gym = sm.m_Character;
        Assert.Equal("Gym(Clone)", gym.name);
        Assert.True(gym.CompareTag("Player"));
        Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "se_shield2");
        Assert.Same(gym, guard.DefendCharacter);
        Assert.Same(gym.transform, guard.Agent_Target);
        // The old body is destroyed a frame later, and entering again with the new body changes
        // nothing.
        Engine.Step();
        Assert.True(player == null);
        Enter(costume, gym);
        Assert.Same(gym, sm.m_Character);

        // Leaving hides the costume zone and OtherExit, and shows the back zone.
        Exit(costume, gym);
        Assert.False(costume.gameObject.activeSelf || other.activeSelf);
        Assert.True(back.gameObject.activeSelf);
        // The back zone brings a Boku clone with the face at the recorded position, and the guard
        // follows it.
        Enter(back, gym);
        GameObject own = sm.m_Character;
        Assert.Equal("Boku(Clone)", own.name);
        Assert.Equal(sm.m_CharacterFacePos[0], own.GetComponent<CharacterStatus>().Headtrm.Find("face").localPosition);
        Assert.Same(own, guard.DefendCharacter);
        Assert.Empty(Engine.Exceptions);
    }
}
