/*
 * Builds small game scenes and checks driving, car collisions and damage, wrecks and repair,
 * water, patrol-car loading, nitro, ragdolls, impact zones, enemy tracking, weapon colours and
 * particle effects. Shared builders such as Game, Player, Car, Npc, Ragdoll and Health assemble
 * objects, mostly inside Engine.Build. Most facts then call Engine.Step before acting, so startup
 * runs before any trigger or collision message is sent. Those messages are delivered with Send
 * rather than by physics, and StepSeconds advances time past the timers being checked. Every fact
 * ends with NoErrors, which requires Engine.Exceptions to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using EVP;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Integrations.EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using W = Opsive.ThirdPersonController.Wrappers;

/// <summary>Cars and driving, and combat, ragdolls, effects and weapons.</summary>
public class CarCombatTests : TestScene
{
    /// <summary>
    /// GetComponent returns null when the component is absent, so callers such as Ragdoll can test
    /// the result before adding a component.
    /// </summary>
    static T Of<T>(GameObject go) where T : Component => go.GetComponent<T>();

    /// <summary>
    /// Unity rejects a tag that is not defined in the project, so every tag passed here, such as
    /// "Car", "Segway" or "Character 1", must exist there.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        // With worldPositionStays false the child keeps its local transform, so it sits at the
        // parent's origin. A null parent leaves the object at the scene root.
        go.transform.SetParent(parent, false);
        return go;
    }

    // The game scene's hub and managers, with what these jobs touch: chat bubbles, messages, CF2 buttons, spotlight, SE.
    static SystemManager Game(GameObject player)
    {
        // The hub is given the player as its character, because the car, chat and repair code
        // below act on that object.
        SystemManager sm = Go("SystemManager").AddComponent<SystemManager>();
        sm.m_Character = player;
        // Said reads the first Text under a speaker, so the chat prefab needs a Text child for a
        // line to be read back.
        sm.ChatPrefab = Engine.CreatePrefab("Chat");
        Go("Text", sm.ChatPrefab.transform).AddComponent<Text>();
        sm.MessageText = Go("Message").AddComponent<Text>();
        sm.CF2_WaterJet = Go("WaterJet");
        sm.CF2_CarLight = Go("CarLight");
        sm.TPCCanvas_RightHandWeapon = Go("RightHandWeapon");
        // Both buttons start inactive, so the driving fact can see CarLight switched on when the
        // player gets in and off when the player gets out.
        sm.CF2_WaterJet.SetActive(false);
        sm.CF2_CarLight.SetActive(false);
        sm.m_light = Go("Sun").AddComponent<Light>();
        Localize loc = Go("Localize").AddComponent<Localize>();
        // Each of the four tables is given an empty word list.
        foreach (string table in new[] { "word", "chat", "Damage", "Die" })
            Set(loc, table, new Localize.Word[0]);
        // The spotlight starts unparented; the driving fact expects it to become a child of the
        // driven car.
        Go("CarManager").AddComponent<CarManager>().SpotLight = Go("SpotLight");
        // PlayedSe compares against these three clip names: "buis" for a refused repair, "Holy
        // (2)" for the charm emote and "itemmodesem" for a menu repair.
        Set(Go("SoundManager").AddComponent<SoundManager>(), "seClips", new[] { "buis", "Holy (2)", "itemmodesem" }.Select(n => new AudioClip(n, 1f)).ToArray());
        // Its Start loads the whole game; only its settings are read here.
        Go("SaveGameManager").AddComponent<SaveGameManager>().enabled = false;
        return sm;
    }

    /// <summary>
    /// Inactive children are searched too. The result is null when the speaker has no Text at all,
    /// and only the first Text in hierarchy order is read.
    /// </summary>
    static string Said(GameObject speaker) => speaker.GetComponentsInChildren<Text>(true).FirstOrDefault()?.text;

    /// <summary>
    /// Only a playing, non-looping source on the sound manager's object counts as the sound effect
    /// just played, so looping sources are ignored. The result is null if none is playing.
    /// </summary>
    static string PlayedSe() => SoundManager.Instance.GetComponents<AudioSource>().FirstOrDefault(a => !a.loop && a.isPlaying)?.clip.name;

    /// <summary>
    /// Any exception recorded by the engine during the fact fails it here.
    /// </summary>
    static void NoErrors() => Assert.Empty(Engine.Exceptions);

    static GameObject Player()
    {
        GameObject p = Go("Player", null, "Player");
        // Sit and DriveEdyVehicle are abilities that RigidbodyCharacterController starts and
        // stops. CharacterIK and the capsule are the parts that driving switches off.
        foreach (System.Type t in new[] { typeof(Rigidbody), typeof(CapsuleCollider), typeof(W.CharacterHealth), typeof(Animator), typeof(W.AnimatorMonitor),
            typeof(W.RigidbodyCharacterController), typeof(W.Inventory), typeof(W.Abilities.Sit), typeof(CharacterStatus), typeof(W.CharacterIK), typeof(DriveEdyVehicle) })
            p.AddComponent(t);
        // The camera is tagged MainCamera so Camera.main finds it. It sits under the
        // VehicleCameraController, which the driving fact reaches through GetComponentInParent to
        // check the camera's target.
        GameObject cam = Go("Main Camera", Go("VehicleCamera").AddComponent<VehicleCameraController>().transform, "MainCamera");
        cam.AddComponent<Camera>();
        Set(cam.AddComponent<W.CameraController>(), "m_Character", p);
        return p;
    }

    // A car as its prefab holds it: body, EVP parts, CarAttack, seats, and the "Car" trigger two levels down.
    static GameObject Car(string name, GameObject driver = null)
    {
        // The root is tagged "Car" like the entry trigger built below.
        GameObject car = Go(name, null, "Car");
        // A parked car is kinematic; the driving fact expects it to be non-kinematic while driven
        // and kinematic again after the player gets out.
        car.AddComponent<Rigidbody>().isKinematic = true;
        foreach (System.Type t in new[] { typeof(BoxCollider), typeof(VehicleController), typeof(VehicleAudio), typeof(VehicleStandardInput), typeof(VehicleTireEffects), typeof(VehicleDamage) })
            car.AddComponent(t);
        // The car's originator is its driver when one is given, otherwise the car itself.
        // GetAttacker is checked against both in later facts.
        Set(car.AddComponent<CarAttack>(), "m_Originator", driver != null ? driver : car);
        CarSitPoint seats = car.AddComponent<CarSitPoint>();
        // Two seat points are created. With the Middle2 body height the player is expected to end
        // up under m_SitPosR_Girl.
        foreach (string seat in new[] { "m_SitPosR", "m_SitPosR_Girl" })
            Set(seats, seat, Go(seat, car.transform).transform);
        GameObject body = Go("Body", car.transform);
        body.AddComponent<IsRendered>()._isRendered = true;
        // The entry trigger is tagged "Car" and sits at Body/EnterTrigger, the path that Trigger
        // looks up.
        Go("EnterTrigger", body.transform, "Car").AddComponent<BoxCollider>().isTrigger = true;
        // A given driver is placed at the right seat's origin, as a seated NPC would be.
        if (driver != null) driver.transform.SetParent(seats.m_SitPosR, false);
        return car;
    }

    /// <summary>
    /// Find returns null if the path is absent, so this throws for any object not built by Car.
    /// </summary>
    static Collider Trigger(GameObject car) => car.transform.Find("Body/EnterTrigger").GetComponent<Collider>();

    // An NPC as the scene holds one; a driver has its body parts switched off while seated.
    static GameObject Npc(string name, bool seated = false)
    {
        // Every part that moves or animates the NPC is switched off or made kinematic when it is
        // seated. The car code is expected to switch the Animator, collider and rigidbody back on
        // when it throws the driver out.
        GameObject npc = Go(name, null, "Character 1");
        npc.AddComponent<Animator>().enabled = !seated;
        npc.AddComponent<CapsuleCollider>().enabled = !seated;
        npc.AddComponent<Rigidbody>().isKinematic = seated;
        npc.AddComponent<W.RigidbodyCharacterController>().enabled = !seated;
        npc.AddComponent<W.CharacterHealth>();
        npc.AddComponent<CharacterStatus>().Name = name;
        // The ChatEvent is how this NPC shows chat lines that Said can read.
        npc.AddComponent<ChatEvent>();
        npc.AddComponent<CharacterAI>().enabled = !seated;
        return npc;
    }

    static bool Drive(GameObject player, bool start = true)
    {
        var controller = Of<RigidbodyCharacterController>(player);
        // The returned bool is whether the controller accepted the start or stop request, which
        // the facts assert directly.
        return start ? controller.TryStartAbility(Of<DriveEdyVehicle>(player)) : controller.TryStopAbility(Of<DriveEdyVehicle>(player));
    }

    /// <summary>
    /// The fact steps through getting in and out, including reach across two triggers, the robbed
    /// driver and the police response, the seat, the camera, the lights and the hidden weapon.
    /// </summary>
    [Fact]
    public void PlayerInReachOfAnyCarTriggerTakesAPoliceCarFromItsDriverSitsByBodyTypeAndGetsOutBesideIt()
    {
        GameObject player = null, car = null, driver = null, keikan = null, silent = null, bare = null;
        SystemManager sm = null;
        Engine.Build(() =>
        {
            sm = Game(player = Player());
            sm.GameTime = 80000f;
            // The police car is built with its driver already seated, so getting in has someone to
            // take the car from.
            car = Car("PatoCar(Compact)1", driver = Npc("Driver", true));
            // Destroy takes effect at the end of the frame, so the Step after Build is needed
            // before this car really lacks VehicleAudio.
            Object.Destroy(Of<VehicleAudio>(silent = Car("SedanCar1")));
            bare = Car("KeitoraCar1");
            Object.Destroy(Of<CarAttack>(bare));
            Object.Destroy(Of<VehicleTireEffects>(bare));
            // The car is given a second entry trigger beside the first, to check that reach holds
            // while either trigger is entered.
            Object.Instantiate(Trigger(car).gameObject, Trigger(car).transform.parent).name = "EnterTrigger2";
            // One patrol officer is registered; it is expected to target the player once the car
            // is taken.
            Set(Go("PoliceManager").AddComponent<PoliceManager>(), "Keikans", new List<GameObject> { (keikan = Npc("KeikanMan")) });
        });
        Engine.Step();
        // The siren is on before getting in so that getting out can be seen turning it off.
        Of<VehicleTireEffects>(car).sirenON = true;
        // Body height decides the seat: Middle2 is expected to use the girl's seat point.
        Of<Sit>(player).SetHeight(Sit.CharacterHeightTypeID.Middle2);
        DriveEdyVehicle drive = Of<DriveEdyVehicle>(player);
        Collider second = car.transform.Find("Body/EnterTrigger2").GetComponent<Collider>();
        // The pistol is held in a right hand and picked up as the equipped item, so driving has a
        // weapon to hide and getting out has one to show again.
        PrimaryItemType pistolType = ScriptableObject.CreateInstance<PrimaryItemType>();
        GameObject pistol = Go("Pistol", Go("RightHand", player.transform).transform);
        pistol.AddComponent<ShootableWeapon>().ItemType = pistolType;
        // The Step above comes first so the inventory has started before the pickup.
        Of<Inventory>(player).PickupItem(pistolType.ID, 1, true, true);

        // Out of reach of every car trigger, the ability is refused.
        Assert.False(Drive(player));
        Send(drive, "OnTriggerEnter", Trigger(silent));
        // In reach of the car whose VehicleAudio was destroyed, the ability is still refused.
        Assert.False(Drive(player));
        Send(drive, "OnTriggerExit", Trigger(silent));
        // The sequence is enter A, enter B, exit A. The player is still in reach through B, so
        // reach is not lost on the first exit.
        Send(drive, "OnTriggerEnter", Trigger(car));
        Send(drive, "OnTriggerEnter", second);
        Send(drive, "OnTriggerExit", Trigger(car));
        Assert.True(drive.CanStartAbility());
        // Leaving the last trigger of the car takes the player out of reach.
        Send(drive, "OnTriggerExit", second);
        Assert.False(Drive(player));
        Send(drive, "OnTriggerEnter", second);
        // Re-entering a trigger after leaving them all restores reach.
        Assert.True(Drive(player));
        // The driver's reaction and seating take time, so the checks below run after 0.6 s.
        Engine.StepSeconds(0.6f);

        // The robbed driver is unparented from the seat, speaks, runs from the player and has the
        // player recorded as an attacker.
        Assert.Null(driver.transform.parent);
        Assert.Equal("I had my car robbed!", Said(driver));
        Assert.Equal(CharacterAI.MoveMode.Runaway, Of<CharacterAI>(driver).isMoveMode);
        // The officer's target being the player shows that taking the car raises a police
        // response.
        Assert.Contains(player, Of<CharacterAI>(driver).Attacker);
        Assert.True(Of<Animator>(driver).enabled && Of<Collider>(driver).enabled);
        Assert.Same(player.transform, Of<CharacterAI>(keikan).Agent_Target);

        // The player sits in the seat chosen by body type, and the car is switched to live input,
        // audio and physics.
        Assert.Same(Of<CarSitPoint>(car).m_SitPosR_Girl, player.transform.parent);
        Assert.True(Of<VehicleStandardInput>(car).enabled && Of<VehicleAudio>(car).enabled && !Of<Rigidbody>(car).isKinematic);
        // The player's own collider and IK are off while seated.
        Assert.False(Of<CapsuleCollider>(player).enabled || Of<CharacterIK>(player).enabled);
        // The vehicle camera follows the car with a field of view of 50. Getting out is expected
        // to restore 40.
        Assert.Same(car.transform, Camera.main.GetComponentInParent<VehicleCameraController>().target);
        Assert.Equal(50f, Camera.main.fieldOfView);
        // While driving, the spotlight follows the car, the car-light button replaces the weapon
        // button and the pistol is hidden.
        Assert.Same(car.transform, CarManager.Instance.SpotLight.transform.parent);
        Assert.True(sm.CF2_CarLight.activeSelf && !sm.TPCCanvas_RightHandWeapon.activeSelf);
        Assert.False(pistol.activeSelf);

        // Stopping reverses the entry: the weapon returns, the player is unparented and the car
        // goes kinematic with input off and the siren off.
        Assert.True(Drive(player, false));
        Assert.True(pistol.activeSelf);
        Assert.Null(player.transform.parent);
        Assert.True(Of<CapsuleCollider>(player).enabled && Of<Rigidbody>(car).isKinematic);
        Assert.False(Of<VehicleStandardInput>(car).enabled || Of<VehicleTireEffects>(car).sirenON);
        // After the player leaves, the attacker reverts to the car itself even though the car was
        // built with a driver.
        Assert.Same(car, Of<CarAttack>(car).GetAttacker());
        Assert.Equal(40f, Camera.main.fieldOfView);
        Assert.True(!sm.CF2_CarLight.activeSelf && sm.TPCCanvas_RightHandWeapon.activeSelf);
        // No trigger exit was sent, yet the player is out of reach: leaving the car needs a fresh
        // trigger enter before driving again.
        Assert.False(Drive(player));
        // A car without attack or tyre effects is entered and left whole.
        Send(drive, "OnTriggerEnter", Trigger(bare));
        // The && short-circuits, so the stop is only tried if the start succeeded. Both must
        // succeed on a car without CarAttack or tyre effects.
        Assert.True(Drive(player) && Drive(player, false));
        Assert.True(player.transform.parent == null && Camera.main.fieldOfView == 40f && !Drive(player));
        NoErrors();
    }

    /// <summary>
    /// Each bone is named after its HumanBodyBones value and placed 0.1 above its parent.
    /// </summary>
    static Transform Bone(HumanBodyBones bone, Transform parent, bool template)
    {
        Transform t = Go(bone.ToString(), parent).transform;
        t.localPosition = Vector3.up * 0.1f;
        string n = bone.ToString();
        // A plain bone has no physics. Only the template carries colliders, bodies and joints,
        // which the ragdoll is expected to copy.
        if (!template) return t;
        // Hips and Spine are tested before the name checks. Chest, Shoulder, Hand and Foot match
        // none of the tests and return with no physics parts.
        if (bone == HumanBodyBones.Hips || bone == HumanBodyBones.Spine) t.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.2f, 0.2f);
        else if (bone == HumanBodyBones.Head) t.gameObject.AddComponent<SphereCollider>().radius = 0.12f;
        else if (n.Contains("Upper") || n.Contains("Lower")) t.gameObject.AddComponent<CapsuleCollider>().radius = 0.05f;
        else return t;
        // Each bone with a collider gets a 3 kg body. Every such bone except the hips also gets a
        // joint, and the hips act as the root.
        t.gameObject.AddComponent<Rigidbody>().mass = 3f;
        if (bone != HumanBodyBones.Hips) t.gameObject.AddComponent<CharacterJoint>();
        return t;
    }

    // A humanoid skeleton named as the rig would be; the template also carries the ragdoll parts to copy.
    static void Skeleton(GameObject root, bool template)
    {
        // Enum.Parse throws on a name that is not a HumanBodyBones value, so every string passed
        // to B must match the enum exactly.
        Transform B(string bone, Transform parent) => Bone((HumanBodyBones)System.Enum.Parse(typeof(HumanBodyBones), bone), parent, template);
        // The chain is Hips, then Spine, then Chest. The head and both shoulders hang from the
        // chest, and the legs hang from the hips.
        Transform hips = B("Hips", root.transform), chest = B("Chest", B("Spine", hips));
        B("Head", chest);
        foreach (string s in new[] { "Left", "Right" })
        {
            // Each arm runs Shoulder, UpperArm, LowerArm, Hand. The two middle links are the ones
            // that get capsules in the template.
            B(s + "Hand", B(s + "LowerArm", B(s + "UpperArm", B(s + "Shoulder", chest))));
            B(s + "Foot", B(s + "LowerLeg", B(s + "UpperLeg", hips)));
        }
    }

    static GameObject RagdollTemplate()
    {
        // The template has an Animator like a character, so its bones can be matched to the live
        // skeleton's.
        GameObject template = Go("RagdollBoyMixamo");
        template.AddComponent<Animator>();
        Skeleton(template, true);
        return template;
    }

    // A character that can fall over: skeleton, RagdollGenerater with the template, and the get-up animation ability.
    static GameObject Ragdoll(GameObject chara, GameObject template)
    {
        // Components are added only when absent, because Npc already adds a CharacterAI and a
        // player-built character may already have an AnimatorMonitor.
        Skeleton(chara, false);
        if (Of<AnimatorMonitor>(chara) == null) chara.AddComponent<W.AnimatorMonitor>();
        if (Of<CharacterAI>(chara) == null) chara.AddComponent<CharacterAI>();
        chara.AddComponent<GenericAnime>();
        // The template is what ragdolling copies its colliders, bodies and joints from.
        chara.AddComponent<RagdollGenerater>().RagdollCopy = template;
        return chara;
    }

    /// <summary>
    /// Bones are looked up through the Animator by HumanBodyBones value, not by name.
    /// </summary>
    static Transform BoneOf(GameObject chara, HumanBodyBones bone) => Of<Animator>(chara).GetBoneTransform(bone);

    // A Segway beside the rider, who gets on it.
    static GameObject Segway(GameObject rider)
    {
        // The Segway starts with its controller disabled, and the rider is handed the Segway's
        // collider through a trigger enter. This puts the Segway in the rider's reach, so starting
        // SegwayRide can succeed.
        GameObject segway = Go("Segway", null, "Segway");
        segway.AddComponent<BoxCollider>();
        segway.AddComponent<SegwayController>().enabled = false;
        Send(rider.AddComponent<SegwayRide>(), "OnTriggerEnter", Of<Collider>(segway));
        return segway;
    }

    /// <summary>
    /// These are the lines the player's character may shout after a crash. Polite lines must not be
    /// in this list, and with insults on the spoken line must be one of these.
    /// </summary>
    static readonly string[] Rude = { "何やってんだテメー！", "どこに目つけてんだー！", "ふざけんじゃねーぞ！", "ジャマだ！どけ！", "オラオラァーッ！", "前見て走れコノヤロー！", "チッ！", "しばくぞゴルァ！", "俺を誰だと思ってるんだ！？", "誰に向かって言ってんだ？" };

    // A car that hits whatever is on any layer, with an impact sound.
    static CarAttack Attacker(GameObject car)
    {
        CarAttack attack = Of<CarAttack>(car);
        // The mask ~0 has every bit set, so targets on any layer are hit.
        Set(attack, "m_AttackLayer", (LayerMask)(~0));
        // This clip is expected to play as a "One shot audio" source when the car hits another
        // car.
        Set(attack, "m_DefaultImpactSound", new AudioClip("crash", 1f));
        return attack;
    }

    /// <summary>
    /// The collision uses the target's collider and a relative velocity of (speed, 0, 0), with one
    /// contact at the target's position facing left. A speed of 5 is expected to cost 5² = 25
    /// health.
    /// </summary>
    static Collision Hit(GameObject target, float speed) =>
        new Collision(Of<Collider>(target), new Vector3(speed, 0f, 0f), new ContactPoint(target.transform.position, Vector3.left));

    [Fact]
    public void MovingCarHurtsByImpactSpeedSquaredThrowsSegwayRidersAndItsDriverSpeaksPolitelyUnlessInsultsAreOn()
    {
        GameObject player = null, car = null, walker = null, other = null, passenger = null, rider = null, segway = null;
        Engine.Build(() =>
        {
            Game(player = Player());
            Attacker(car = Car("SedanCar1"));
            walker = Npc("Walker");
            other = Car("CompactCar (Blue)");
            passenger = Npc("Passenger");
            segway = Segway(rider = Ragdoll(Npc("Rider"), RagdollTemplate()));
        });
        Engine.Step();
        // The player gets in first, so the car has a player driver whose lines can be read.
        Send(Of<DriveEdyVehicle>(player), "OnTriggerEnter", Trigger(car));
        Drive(player);
        // The player needs a ChatEvent to speak the crash lines.
        player.AddComponent<ChatEvent>();
        CarAttack attack = Of<CarAttack>(car);
        // Through this link the passenger is expected to answer after a crash.
        attack.Passenger_ChatEvent = Of<ChatEvent>(passenger);
        SaveGameManager.Instance.CarInsult = false;
        Health health = Of<Health>(walker);

        // With no throttle input yet, a hit at speed 5 leaves the walker's health at 100.
        Send(attack, "OnCollisionEnter", Hit(walker, 5f));
        Assert.Equal(100f, health.CurrentHealth);
        Of<VehicleController>(car).throttleInput = 1f;
        // With the throttle on, a hit still does nothing while FriendlyFire is off.
        SaveGameManager.Instance.FriendlyFire = false;
        Send(attack, "OnCollisionEnter", Hit(walker, 5f));
        Assert.Equal(100f, health.CurrentHealth);
        SaveGameManager.Instance.FriendlyFire = true;
        // With FriendlyFire on, health goes from 100 to 100 − 5² = 75.
        Send(attack, "OnCollisionEnter", Hit(walker, 5f));
        Assert.Equal(75f, health.CurrentHealth);
        // The rider must actually be riding for the hit on the Segway to throw them.
        Assert.True(Of<RigidbodyCharacterController>(rider).TryStartAbility(Of<SegwayRide>(rider)));
        Send(attack, "OnCollisionEnter", Hit(segway, 5f));
        Assert.False(Of<SegwayRide>(rider).IsActive || Of<SegwayController>(segway).RidingCharacter != null);
        // The thrown rider ends riding, leaves the Segway empty, ragdolls and has an upward
        // velocity.
        Assert.True(Of<RagdollGenerater>(rider).isRagDoll && Of<Rigidbody>(rider).velocity.y > 0f);

        Engine.StepSeconds(0.6f);
        // A speed-1 hit on another car makes the driving player say a line outside Rude while
        // insults are off, and plays the crash clip.
        Send(attack, "OnCollisionEnter", Hit(other, 1f));
        Assert.True(Said(player).Length > 0 && !Rude.Contains(Said(player)));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.name == "One shot audio" && a.clip.name == "crash");
        // The passenger's line comes later than the driver's, so it is checked after another 1.1
        // s, with a chat offset of −0.5.
        Engine.StepSeconds(1.1f);
        Assert.True(Said(passenger) != null && Of<ChatEvent>(passenger).ChatOffsetY == -0.5f);

        // The setting is read at the next crash, so the second hit after switching insults on is
        // expected to draw a line from Rude.
        SaveGameManager.Instance.CarInsult = true;
        Engine.StepSeconds(0.6f);
        Send(attack, "OnCollisionEnter", Hit(other, 1f));
        Engine.Step();
        // One Step is taken before reading, so the new line is in place.
        Assert.Contains(Said(player), Rude);
        NoErrors();
    }

    /// <summary>
    /// One NPC ragdolls and gets up again. A dead one stays down, and its mesh and root hide once
    /// the player is far away.
    /// </summary>
    [Fact]
    public void KnockedDownNpcGoesLimpThenGetsUpButTheDeadStayDownAndFarCorpsesHide()
    {
        GameObject player = null, npc = null, dead = null;
        Engine.Build(() =>
        {
            GameObject template = RagdollTemplate();
            Game(player = Player());
            npc = Ragdoll(Npc("Walker"), template);
            dead = Ragdoll(Npc("Corpse"), template);
            // These two objects are the ones expected to be hidden when the corpse is far from the
            // player.
            Set(Of<CharacterAI>(dead), "Root", Go("Root"));
            Set(Of<CharacterAI>(dead), "Mesh", Go("Mesh"));
        });
        Engine.Step();
        RagdollGenerater rg = Of<RagdollGenerater>(npc);
        Transform hips = BoneOf(npc, HumanBodyBones.Hips), foreArm = BoneOf(npc, HumanBodyBones.LeftLowerArm);
        Transform knee = BoneOf(npc, HumanBodyBones.LeftLowerLeg);
        // The knee gets its own disabled collider and kinematic body before ragdolling. After
        // recovery they are expected to be kinematic, without gravity and with the collider still
        // off.
        knee.gameObject.AddComponent<CapsuleCollider>().enabled = false;
        Rigidbody kneeBody = knee.gameObject.AddComponent<Rigidbody>();
        kneeBody.isKinematic = true;

        // RagdollON(5f) is checked again 5.1 s later, when the NPC is expected to have recovered.
        rg.RagdollON(5f);
        Assert.True(rg.isRagDoll);
        // While limp, the Animator, capsule, AI and controller are all off. Template parts are
        // copied onto the bones, and each joint links to its parent bone's body.
        Assert.False(Of<Animator>(npc).enabled || Of<CapsuleCollider>(npc).enabled || Of<CharacterAI>(npc).enabled || Of<RigidbodyCharacterController>(npc).enabled);
        Assert.True(BoneOf(npc, HumanBodyBones.Head).GetComponent<SphereCollider>().radius == 0.12f && hips.GetComponent<BoxCollider>() != null);
        Assert.Same(foreArm.parent.GetComponent<Rigidbody>(), foreArm.GetComponent<CharacterJoint>().connectedBody);
        Assert.False(foreArm.GetComponent<Rigidbody>().isKinematic);

        // The hips are moved while limp. On recovery the root is expected at that spot, (2, 0.1,
        // 3).
        hips.position = new Vector3(2f, 0.1f, 3f);
        Engine.StepSeconds(5.1f);
        Assert.False(rg.isRagDoll || foreArm.GetComponent<Rigidbody>() != null || foreArm.GetComponent<CharacterJoint>() != null);
        Assert.True(Of<Animator>(npc).enabled && Of<CapsuleCollider>(npc).enabled && Of<CharacterAI>(npc).enabled);
        Assert.Equal(new Vector3(2f, 0.1f, 3f), npc.transform.position);
        // The getting-up animation is expected in layer 0 as "getup_A2", played through
        // GenericAnime.
        Assert.True(Of<GenericAnime>(npc).IsActive && Of<AnimatorMonitor>(npc).GetLayerState(0) == "getup_A2");
        Assert.True(kneeBody.isKinematic && !kneeBody.useGravity && !knee.GetComponent<CapsuleCollider>().enabled);

        // 1000 damage leaves the NPC dead before it ragdolls. It is then expected to stay limp
        // even after 80 s.
        Of<Health>(dead).Damage(1000f, Vector3.zero, Vector3.zero);
        Of<RagdollGenerater>(dead).RagdollON(5f);
        // The corpse's bones move to the "Ragdoll" layer.
        Assert.Equal(LayerMask.NameToLayer("Ragdoll"), BoneOf(dead, HumanBodyBones.Hips).gameObject.layer);
        // The player is placed 100 units away, so the corpse counts as far and its mesh and root
        // are hidden.
        player.transform.position = new Vector3(100f, 0f, 0f);
        Engine.StepSeconds(80f);
        Assert.True(Of<RagdollGenerater>(dead).isRagDoll);
        Assert.False(Of<GenericAnime>(dead).IsActive || Of<CharacterAI>(dead).Mesh.activeSelf || Of<CharacterAI>(dead).Root.activeSelf);
        NoErrors();
    }

    // CarHealth as the car prefab sets it: 300 health and its smoke and fire effects.
    static CarHealth Health(GameObject car)
    {
        // The car's maximum health is set to 300, the baseline for the damage steps in the facts
        // below.
        CarHealth health = car.AddComponent<CarHealth>();
        Set(health, "m_MaxHealth", 300f);
        health.DamagedEffectON = true;
        // Each effect starts inactive and not playing. Damage is expected to activate and play
        // them in turn.
        foreach (string fx in new[] { "DamagedSmoke", "DamagedFire", "BrokenFire" })
        {
            GameObject go = Go(fx, car.transform);
            go.SetActive(false);
            ParticleSystem ps = go.AddComponent<ParticleSystem>();
            var main = ps.main;
            main.playOnAwake = false;
            Set(health, fx, ps);
        }
        return health;
    }

    // The game scene with the player and cars that have CarHealth.
    static GameObject[] Town(params string[] cars)
    {
        GameObject[] objs = null;
        Engine.Build(() =>
        {
            GameObject player = Player();
            Game(player);
            // The result holds the player first, then one car per name in the order given.
            objs = new[] { player }.Concat(cars.Select(n => Health(Car(n)).gameObject)).ToArray();
        });
        return objs;
    }

    /// <summary>
    /// Get reads the CarHealth field with the given name.
    /// </summary>
    static ParticleSystem Fx(GameObject car, string name) => (ParticleSystem)Get(Of<CarHealth>(car), name);

    /// <summary>
    /// The default 300 equals the maximum health, so a bare Wreck breaks the car outright. The
    /// attacker is passed as both of the final arguments.
    /// </summary>
    static void Wreck(GameObject car, float amount = 300f, GameObject by = null) => Of<CarHealth>(car).Damage(amount, Vector3.zero, Vector3.zero, 0f, by, by);

    [Fact]
    public void HurtCarSmokesThenBurnsAndAWreckedAIPoliceCarStopsDropsItsDriverAndHides()
    {
        GameObject player = null, car = null, driver = null;
        SystemManager sm = null;
        Engine.Build(() =>
        {
            sm = Game(player = Player());
            Health(car = Car("PatoCar(AI)1", driver = Npc("KeikanMan", true)));
            car.AddComponent<AgentController>();
            car.AddComponent<AICarDriver>();
            car.AddComponent<AgentPolice>().sirenON = true;
            car.AddComponent<USR_AICar>();
        });
        Engine.Step();
        // The car is registered in the first battle list. Breaking it is expected to leave that
        // list empty.
        sm.BattleCntAdd(car, true);

        // 300 − 150 leaves 150. The car targets the player who hit it, and the smoke effect
        // becomes active but does not yet play.
        Wreck(car, 150f, player);
        Assert.Same(player.transform, Of<AgentController>(car).target);
        Assert.True(Fx(car, "DamagedSmoke").gameObject.activeSelf && !Fx(car, "DamagedSmoke").isPlaying);
        // 150 − 60 leaves 90, and the smoke now plays while the fire does not.
        Wreck(car, 60f);
        Assert.True(Fx(car, "DamagedSmoke").isPlaying && !Fx(car, "DamagedFire").isPlaying);
        // 90 − 70 leaves 20, and the fire plays, but the car is not broken yet.
        Wreck(car, 70f);
        Assert.True(Fx(car, "DamagedFire").isPlaying && !Of<VehicleController>(car).BrokenFlag);

        // 20 − 50 goes below zero. This breaks the car: the broken fire plays, driving is switched
        // off and the seated officer is thrown out.
        Wreck(car, 50f);
        Assert.True(Fx(car, "BrokenFire").isPlaying && Of<VehicleController>(car).BrokenFlag && !Of<VehicleController>(car).enabled);
        Assert.Null(driver.transform.parent);
        Assert.True(Of<Animator>(driver).enabled && !Of<Rigidbody>(driver).isKinematic);
        Assert.Equal("Oh!My car was broken!", Said(driver));
        Assert.Equal(CharacterAI.MoveMode.Runaway, Of<CharacterAI>(driver).isMoveMode);
        Assert.False(Of<AgentController>(car).enabled || Of<AICarDriver>(car).enabled || Of<USR_AICar>(car).enabled || Of<AgentPolice>(car).enabled);
        Assert.False(Of<AgentPolice>(car).sirenON || Of<CarAttack>(car).enabled || Of<VehicleAudio>(car).enabled);
        Assert.True(Of<Rigidbody>(car).isKinematic);
        // A broken car drops out of the battle list.
        Assert.Empty(sm.BattleObj[0].List);

        // A wrecked AI car is expected to hide at 30 s, so it is still shown at 29.9 s and hidden
        // by 30.1 s.
        Engine.StepSeconds(29.9f);
        Assert.True(car.activeSelf);
        Engine.StepSeconds(0.2f);
        Assert.False(car.activeSelf);
        NoErrors();
    }

    [Fact]
    public void WreckingTheDrivenOwnCarPutsThePlayerOutAndKeepsItWhileOtherWrecksHideAfterAMinute()
    {
        GameObject player = null, mine = null, other = null;
        Engine.Build(() =>
        {
            Game(player = Player());
            // IsMyCar marks the player's own car, which is treated differently from other wrecks.
            Health(mine = Car("CompactCar (White)")).gameObject.AddComponent<IsMyCar>();
            Health(other = Car("SedanCar (2)", Npc("Driver", true)));
        });
        Engine.Step();
        Send(Of<DriveEdyVehicle>(player), "OnTriggerEnter", Trigger(mine));
        Drive(player);

        // Breaking the car while the player drives it ends the ability and unparents the player.
        Wreck(mine);
        Assert.False(Of<DriveEdyVehicle>(player).IsActive);
        Assert.Null(player.transform.parent);
        Assert.True(Of<VehicleController>(mine).BrokenFlag);
        Wreck(other);

        // A broken car cannot be entered even when in reach.
        Send(Of<DriveEdyVehicle>(player), "OnTriggerEnter", Trigger(mine));
        Assert.False(Drive(player));
        // After just over a minute, the other wreck hides while the player's own car stays.
        Engine.StepSeconds(60.1f);
        Assert.True(mine.activeSelf && !other.activeSelf);
        NoErrors();
    }

    [Fact]
    public void WaterWrecksALiveCarOnContactOrEntryButNotOtherThings()
    {
        GameObject[] town = Town("SedanCar1", "KeitoraCar1");
        // town[0] is the player, and the two cars follow in the order passed to Town.
        GameObject player = town[0], sea = town[1], pond = town[2];
        CarWaterCollider water = Go("Sea").AddComponent<CarWaterCollider>();
        CarWaterTrigger river = Go("River").AddComponent<CarWaterTrigger>();
        Engine.Step();

        // Neither water object is expected to harm the player.
        Send(river, "OnTriggerEnter", Of<Collider>(player));
        Send(water, "OnCollisionEnter", new Collision(Of<Collider>(player)));
        Assert.Equal(100f, Of<Health>(player).CurrentHealth);
        // A car is caught by its entry trigger, either touching the solid water or entering the
        // trigger water. Either way it drops to 0 health and breaks.
        Send(water, "OnCollisionEnter", new Collision(Trigger(sea)));
        Send(river, "OnTriggerEnter", Trigger(pond));
        Assert.All(new[] { sea, pond }, car => Assert.True(Of<CarHealth>(car).CurrentHealth == 0f && Of<VehicleController>(car).BrokenFlag));
        NoErrors();
    }

    /// <summary>
    /// A hit at relative speed 8 on VehicleDamage is expected to mark the body as damaged.
    /// </summary>
    static void Dent(GameObject car) => Send(Of<VehicleDamage>(car), "OnCollisionEnter", new Collision(Trigger(car), new Vector3(8f, 0f, 0f)));

    [Fact]
    public void RepairShopMendsADamagedCarForMoneyAndRefusesWithoutEnough()
    {
        GameObject[] town = Town("CompactCar (White)");
        GameObject player = town[0], car = town[1];
        // 5000 covers one repair of 3000 but not a second, since 2000 < 3000.
        Of<CharacterStatus>(player).Money = 5000;
        SystemManager sm = SystemManager.Instance;
        CarRepairTrigger shop = Go("CarRepairShop").AddComponent<CarRepairTrigger>();
        CarHealth health = Of<CarHealth>(car);
        // Five seconds pass before the first visit.
        Engine.StepSeconds(5f);

        // 300 − 200 leaves 100 health and a dent for the shop to mend.
        Wreck(car, 200f);
        Dent(car);
        // The repair restores 300 health, clears the dent, charges 3000 and shows the charge in
        // the message.
        Send(shop, "OnTriggerEnter", Trigger(car));
        Assert.Equal(300f, health.CurrentHealth);
        Assert.False(Of<VehicleDamage>(car).isDamaged);
        Assert.Equal(2000, Of<CharacterStatus>(player).Money);
        Assert.Equal("Car Repaired!\n-￥3000", sm.MessageText.text);

        // Right after a repair, entering again leaves health at 100. Only after 5 more seconds
        // does the shop answer.
        Wreck(car, 200f);
        Dent(car);
        Send(shop, "OnTriggerEnter", Trigger(car));
        Assert.Equal(100f, health.CurrentHealth);
        Engine.StepSeconds(5f);
        Send(shop, "OnTriggerEnter", Trigger(car));
        Assert.True(Of<VehicleDamage>(car).isDamaged && health.CurrentHealth == 100f);
        Assert.Equal(2000, Of<CharacterStatus>(player).Money);
        // With 2000 left, the shop refuses, shows the message, plays "buis" and leaves the damage
        // and money unchanged.
        Assert.EndsWith("You dont have enough money", sm.MessageText.text);
        Assert.Equal("buis", PlayedSe());
        NoErrors();
    }

    [Fact]
    public void MenuRepairPutsTheChosenOwnCarBackHomeMendedAndStill()
    {
        GameObject[] town = Town("CompactCar (White)", "Car_SportsCar1");
        GameObject player = town[0], white = town[1], sports = town[2];
        // The menu index counts into this array, so index 1 is the sports car.
        Set(CarManager.Instance, "MyCars", new[] { white, sports });
        ButtonSetting menu = Go("ButtonCarRepair").AddComponent<ButtonSetting>();
        SystemManager.Instance.GameTime = 80000f;
        // Thirty steps let the scene settle, with fog on at this game time, before anything else
        // runs.
        Engine.Step(30);
        Assert.True(RenderSettings.fog);
        Send(Of<DriveEdyVehicle>(player), "OnTriggerEnter", Trigger(white));
        Assert.True(Drive(player));
        Wreck(sports);
        Dent(sports);
        Of<Rigidbody>(sports).velocity = new Vector3(3f, 0f, 0f);
        // The white car is moved so the check can show that repairing another car leaves it where
        // it is.
        white.transform.position = new Vector3(5f, 0f, 5f);

        // The chosen car is placed at a fixed home point facing 90° yaw. It is also fully mended,
        // stilled and made drivable again.
        menu.OnClick_CarRepair(1);
        Assert.Equal(new Vector3(43.39f, 0.14f, -67.59f), sports.transform.position);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), sports.transform.rotation) < 0.01f);
        Assert.Equal(300f, Of<CarHealth>(sports).CurrentHealth);
        // isEmitting is checked because the broken fire must stop emitting.
        Assert.False(Of<VehicleDamage>(sports).isDamaged || Fx(sports, "BrokenFire").isEmitting);
        Assert.True(Of<VehicleController>(sports).enabled && !Of<VehicleController>(sports).BrokenFlag && Of<CarAttack>(sports).enabled);
        Assert.Equal(Vector3.zero, Of<Rigidbody>(sports).velocity);
        // Only the chosen car moves.
        Assert.Equal(new Vector3(5f, 0f, 5f), white.transform.position);
        Assert.Equal("itemmodesem", PlayedSe());
        // Repairing while driving turns the night fog off, and it stays off.
        Engine.Step(60);
        Assert.False(RenderSettings.fog);
        // The wreck's pending hide is dropped; a wreck already hidden comes back.
        Engine.StepSeconds(60f);
        Assert.True(sports.activeSelf);
        // Wrecked again and left 61 s, the car is hidden. A menu repair brings it back.
        Wreck(sports);
        Engine.StepSeconds(61f);
        menu.OnClick_CarRepair(1);
        Assert.True(sports.activeSelf);
        NoErrors();
    }

    [Fact]
    public void LoadingAGameGivesPatrolCarsTheirDriversBackAndTheMinivanCanBeHiddenOrRemoved()
    {
        GameObject patrol = null, ambulance = null, miniban = null;
        GameObject[] drivers = null;
        CarManager cm = null;
        Engine.Build(() =>
        {
            // With LoadFlag set, the car manager is expected to restore patrol cars and their
            // drivers as after loading a game.
            Go("LoadGameManager").AddComponent<LoadGameManager>().LoadFlag = true;
            Game(Player());
            drivers = new[] { Npc("KeikanMan"), Npc("Kyukyu"), Npc("MinibanMan") };
            cm = Object.FindObjectOfType<CarManager>();
            // Patrol cars and drivers pair up by index: police car with drivers[0], ambulance with
            // drivers[1], minivan with drivers[2].
            Set(cm, "PatrolCars", new[] { patrol = Car("PatoCar(Compact)1"), ambulance = Car("KyukyuSyaNew1"), miniban = Health(Car("MiniBanCar1")).gameObject });
            miniban.AddComponent<AgentController>();
            Set(cm, "Driver", drivers);
            Set(cm, "MyCars", new GameObject[0]);
        });
        Engine.Step();
        // After one step, only the police car has its driver and its fixed start point.
        Assert.Same(drivers[0], Of<CarAttack>(patrol).GetAttacker());
        Assert.Equal(new Vector3(236.65f, -0.015f, -229.42f), patrol.transform.position);
        Assert.Same(ambulance, Of<CarAttack>(ambulance).GetAttacker());
        // The ambulance and minivan get their drivers only a few steps later. Until then the
        // ambulance reports itself as attacker.
        Engine.Step(3);
        Assert.Same(drivers[1], Of<CarAttack>(ambulance).GetAttacker());
        Assert.Same(drivers[2], Of<CarAttack>(miniban).GetAttacker());
        Assert.Equal(new Vector3(198.5f, 0.31f, -180.46f), ambulance.transform.position);
        // A wrecked AI minivan comes back driving and stays.
        Wreck(miniban);
        // After the wrecked minivan is reset and 31 s pass, it is expected to be shown, driving
        // and non-kinematic.
        cm.ResetPatrolCars();
        Engine.StepSeconds(31f);
        Assert.True(miniban.activeSelf && Of<AgentController>(miniban).enabled && !Of<Rigidbody>(miniban).isKinematic);

        // The minivan can be hidden outright.
        cm.VisibleMinibanObj(false);
        Assert.False(miniban.activeSelf);
        cm.DestroyMinibanObj(true);
        // Destroy is deferred, so one Step is taken before the Unity null check.
        Engine.Step();
        Assert.True(miniban == null);
        patrol.transform.position = Vector3.zero;
        // ResetAll is expected to put the police car back at its start point within a few steps.
        cm.ResetAll();
        Engine.Step(3);
        Assert.Equal(new Vector3(236.65f, -0.015f, -229.42f), patrol.transform.position);
        NoErrors();
    }

    [Fact]
    public void NitroPushesTheCarForwardWhileNIsHeldButNotPastTopSpeed()
    {
        GameObject car = Go("Car_SportsCar1");
        // At 90° yaw the car's forward is +x, so nitro should add speed along x only.
        car.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Rigidbody body = car.AddComponent<Rigidbody>();
        VehicleNitro nitro = car.AddComponent<VehicleNitro>();
        Engine.Step();
        try
        {
            // Held for 1 s in the default mode, N brings the car to about 10 along x.
            Input.SetKey(KeyCode.N, true);
            Engine.StepSeconds(1f);
            Assert.True(Mathf.Abs(body.velocity.x - 10f) < 0.3f && Mathf.Abs(body.velocity.z) < 0.01f);
            // At 50 the car is at or past top speed, so holding N adds nothing.
            body.velocity = new Vector3(50f, 0f, 0f);
            Engine.StepSeconds(0.2f);
            Assert.Equal(50f, body.velocity.x);

            // The key is released before the mode changes, so the next press is a fresh one.
            Input.SetKey(KeyCode.N, false);
            nitro.mode = VehicleNitro.Mode.Impulse;
            body.velocity = Vector3.zero;
            Input.SetKey(KeyCode.N, true);
            Engine.StepSeconds(0.5f);
            // In Impulse mode, 0.5 s of holding N gives exactly 10 to three places: a single kick
            // rather than a build-up.
            Assert.Equal(10f, body.velocity.x, 3);
        }
        finally
        {
            // Input is reset even when an assertion fails, so a held N cannot carry over into
            // other facts.
            Input.ResetInputAxes();
        }
        NoErrors();
    }

    [Fact]
    public void ImpactZoneHurtsForItsCarsDriverOrElseBlastsTheCharacterIntoARagdoll()
    {
        GameObject walker = null, rider = null, segway = null;
        ImpulseTrigger carZone = null, blast = null;
        Engine.Build(() =>
        {
            Game(Player());
            // This zone is a child of a car with a driver. The blast zone below has no car and
            // sits at (2, 0, 0), away from the walker.
            carZone = Go("ImpactZone", Car("Roller", Npc("Driver", true)).transform).AddComponent<ImpulseTrigger>();
            blast = Go("Blast").AddComponent<ImpulseTrigger>();
            blast.transform.position = new Vector3(2f, 0f, 0f);
            GameObject template = RagdollTemplate();
            foreach (GameObject npc in new[] { walker = Npc("Walker"), rider = Npc("Rider") })
            {
                Ragdoll(npc, template);
                // A damage sound and an AudioSource let the blast be checked by the clip it leaves
                // on the walker.
                Of<CharacterHealth>(npc).SetDamageSound(new AudioClip("ouch", 1f));
                npc.AddComponent<AudioSource>();
            }
            segway = Segway(rider);
        });
        Engine.Step();
        Of<RigidbodyCharacterController>(rider).TryStartAbility(Of<SegwayRide>(rider));
        Health health = Of<Health>(walker);

        // The Segway enters the car's zone first and then its rider. The rider is expected to be
        // thrown off.
        Send(carZone, "OnTriggerEnter", Of<Collider>(segway));
        Send(carZone, "OnTriggerEnter", Of<Collider>(rider));
        Assert.False(Of<SegwayRide>(rider).IsActive);
        // The car's zone hurts the walker by 0.01, leaving 99.99, and pushes it upward without
        // ragdolling.
        Send(carZone, "OnTriggerEnter", Of<Collider>(walker));
        Assert.Equal(99.99f, health.CurrentHealth, 3);
        Assert.True(Of<Rigidbody>(walker).velocity.y > 0f && !Of<RagdollGenerater>(walker).isRagDoll);

        // The blast ragdolls the walker without further damage. It sits at x = 2 with the walker
        // at the origin, so the spine is pushed toward negative x, away from it.
        Send(blast, "OnTriggerEnter", Of<Collider>(walker));
        Assert.True(Of<RagdollGenerater>(walker).isRagDoll);
        Assert.True(BoneOf(walker, HumanBodyBones.Spine).GetComponent<Rigidbody>().velocity.x < 0f);
        Assert.Equal("ouch", Of<AudioSource>(walker).clip.name);
        Assert.Equal(99.99f, health.CurrentHealth, 3);
        NoErrors();
    }

    /// <summary>
    /// The returned collider is what trigger messages pass. CharacterStatus.Name is the name the
    /// tracker records.
    /// </summary>
    static Collider Someone(string name, string tag)
    {
        GameObject npc = Go(name, null, tag);
        npc.AddComponent<CharacterStatus>().Name = name;
        return npc.AddComponent<CapsuleCollider>();
    }

    [Fact]
    public void NearbyTrackerKeepsEnemiesPackedAndDropsFriendsWhenAnEnemyComes()
    {
        // Only the tracker on the "Player"-tagged object counts anything. The untagged one stays
        // at 0 hits even for an enemy.
        EnemyHitTrigger near = Go("Player", null, "Player").AddComponent<EnemyHitTrigger>();
        EnemyHitTrigger npcSense = Go("Npc").AddComponent<EnemyHitTrigger>();
        Collider[] yakuza = Enumerable.Range(1, 7).Select(i => Someone("Yakuza" + i, "Enemy")).ToArray();

        Send(npcSense, "OnTriggerEnter", yakuza[0]);
        Assert.Equal(0, npcSense.hits);
        // Friends tagged "Character 1" or "Character 2" are counted while no enemy is near,
        // setting FriendTarget and Enter.
        Send(near, "OnTriggerEnter", Someone("Aida", "Character 1"));
        Send(near, "OnTriggerEnter", Someone("Maetani", "Character 2"));
        Assert.True(near.FriendTarget && near.Enter);
        Assert.Equal(2, near.hits);
        // The first enemy drops both friends, so two enemies leave hits at 2 and fill only the
        // first two of six name slots.
        Send(near, "OnTriggerEnter", yakuza[0]);
        Send(near, "OnTriggerEnter", yakuza[1]);
        Assert.Equal(2, near.hits);
        Assert.Equal(new[] { "Yakuza1", "Yakuza2", "", "", "", "" }, near.EnemyName);

        // Only six slots exist, so the seventh enemy is ignored and hits stay at 6.
        for (int i = 2; i < 7; i++) Send(near, "OnTriggerEnter", yakuza[i]);
        Assert.Equal(6, near.hits);
        Assert.Equal("Yakuza6", near.EnemyName[5]);
        // Removing the third enemy shifts the later ones down and blanks the last slot. The Enemy
        // array shifts in step.
        Send(near, "OnTriggerExit", yakuza[2]);
        Assert.Equal(new[] { "Yakuza1", "Yakuza2", "Yakuza4", "Yakuza5", "Yakuza6", "" }, near.EnemyName);
        Assert.Same(yakuza[3].gameObject, near.Enemy[2]);
        Assert.Equal(5, near.hits);
        // Yakuza7 never got a slot, so only the five remaining are sent an exit. Afterwards hits
        // reach 0 and Enter clears.
        foreach (int i in new[] { 0, 1, 3, 4, 5 }) Send(near, "OnTriggerExit", yakuza[i]);
        Assert.Equal(0, near.hits);
        Assert.False(near.Enter);
        NoErrors();
    }

    [Fact]
    public void DebugModeCharacterGetsTheWeaponTestThreeSecondsIn()
    {
        GameObject test = null;
        Engine.Build(() =>
        {
            GameObject player = Player();
            // This character name is what gives the debug-mode character the weapon test.
            Of<CharacterStatus>(player).Name = "デバッグモード";
            Game(player);
            (test = Go("WeaponTest")).SetActive(false);
            // The weapon test object starts inactive and is expected to switch on 3 s in, so it is
            // off at 2.9 s and on by 3.1 s.
            Go("WeaponManager").AddComponent<WeaponManager>().WeaponTest = test;
        });
        Engine.StepSeconds(2.9f);
        Assert.False(test.activeSelf);
        Engine.StepSeconds(0.2f);
        Assert.True(test.activeSelf);
        NoErrors();
    }

    static Renderer Weapon(string name, Transform hand, Material real)
    {
        GameObject w = Go(name, hand);
        // Only a weapon held in a hand gets ShootableWeapon. The pickup and the spawned copy are
        // bare renderers.
        if (hand != null) w.AddComponent<W.ShootableWeapon>();
        MeshRenderer r = w.AddComponent<MeshRenderer>();
        r.sharedMaterial = real;
        return r;
    }

    [Fact]
    public void WeaponColourToggleMakesEveryHeldPickedOrSpawnedWeaponPinkOrItsRealMaterial()
    {
        string[] kinds = { "Rocket", "Pistol", "Assault", "Sniper", "Shot", "Pink" };
        // The material at each index matches the manager field at the same index below, with index
        // 5 being pink.
        Material[] mats = kinds.Select(k => new Material(Shader.Find("Standard")) { name = k }).ToArray();
        Renderer[] all = null;
        Toggle toggle = null;
        Engine.Build(() =>
        {
            GameObject player = Player();
            Transform hand = Go("Hand_R", player.transform).transform;
            Of<CharacterStatus>(player).HandRtrm = hand;
            Game(player);
            Go("SettingManager").AddComponent<SettingManager>();
            // The four renderers are: two held in the hand, one pickup and one spawned copy.
            all = new[] { Weapon("AssaultRifle", hand, mats[2]), Weapon("Pistol", hand, mats[1]), Weapon("ShotgunPickup", null, mats[4]), Weapon("RocketLauncher(Clone)", null, mats[0]) };
            // The inactive held pistol must still be recoloured.
            all[1].gameObject.SetActive(false);
            MaterialManager mm = Go("MaterialManager").AddComponent<MaterialManager>();
            string[] fields = { "WeaponRocketLauncher", "WeaponPistol", "WeaponAssaultRifle", "WeaponSniperRifle", "WeaponShotGun", "WeaponPink" };
            for (int i = 0; i < fields.Length; i++) Set(mm, fields[i], mats[i]);
            // The pickup and the spawned weapon reach the manager only through these two lists.
            Set(mm, "PickupWeapons", new List<GameObject> { all[2].gameObject });
            Set(mm, "SpawnedWeapons", new List<GameObject> { all[3].gameObject });
            SystemSettingManager ssm = Go("CanvasSystemSetting").AddComponent<SystemSettingManager>();
            ssm.ZZZToggle = Go("ZZZ").AddComponent<Toggle>();
            toggle = ssm.WeaponColorChangeToggle = Go("WeaponColorChange").AddComponent<Toggle>();
            toggle.isOn = true;
            ToggleSetting setting = toggle.gameObject.AddComponent<ToggleSetting>();
            // Each change of the toggle runs the colour switch, so setting isOn is enough to drive
            // it.
            toggle.onValueChanged.AddListener(_ => setting.WeaponColorChange());
        });
        Engine.Step();
        string[] real = { "Assault", "Pistol", "Shot", "Rocket" };

        // Off saves the setting as false and turns all four weapons pink.
        toggle.isOn = false;
        Assert.False(SaveGameManager.Instance.WeaponColorChange);
        Assert.All(all, r => Assert.Same(mats[5], r.sharedMaterial));
        // On restores each weapon's own material, in the same order as the renderers.
        toggle.isOn = true;
        Assert.Equal(real, all.Select(r => r.sharedMaterial.name));
        NoErrors();
    }

    static GameObject EffectPrefab(string name, params System.Type[] scripts)
    {
        GameObject prefab = Engine.CreatePrefab(name, scripts);
        var main = prefab.AddComponent<ParticleSystem>().main;
        // The effect starts stopped, so the checks see it play only because it was placed.
        main.playOnAwake = false;
        return prefab;
    }

    static GameObject Face(string name)
    {
        GameObject chara = Go(name);
        // Face builds chara/Head/face. The ZZZ is expected as the head's second child, after face.
        Go("face", Go("Head", chara.transform).transform);
        chara.AddComponent<CharacterStatus>();
        return chara;
    }

    [Fact]
    public void EmotesSitOnTheHeadOrFaceHideThemselvesAndComeFromCappedPools()
    {
        GameObject girl = null, sleeper = null;
        ParticleManager pm = null;
        Engine.Build(() =>
        {
            Game(Player());
            // MemorySave is on while the capped spark pool below is checked.
            Go("SettingManager").AddComponent<SettingManager>().MemorySave = true;
            pm = Go("ParticleManager").AddComponent<ParticleManager>();
            pm.ZZZ = EffectPrefab("ZZZ", typeof(ParticleRemoverOnActiveFalse));
            pm.Blush = EffectPrefab("Blush");
            pm.EffectCharm = Engine.CreatePrefab("EffectCharm", typeof(EffectAnime));
            pm.SparkSmoke1 = EffectPrefab("SparkSmoke1");
            girl = Face("MobGirl3");
            sleeper = Face("Sleeper");
        });
        Engine.Step();

        pm.MakeParticle(sleeper, ParticleManager.Ptype.ZZZ);
        // The ZZZ attaches to the head at its origin.
        GameObject zzz = Of<CharacterStatus>(sleeper).Headtrm.GetChild(1).gameObject;
        Assert.True(zzz.activeSelf && zzz.transform.localPosition == Vector3.zero);
        pm.MakeParticle(girl, ParticleManager.Ptype.Blush);
        // The blush attaches under the face at a fixed offset and at 0.9 scale.
        Transform blush = girl.transform.Find("Head/face").GetChild(0);
        Assert.Equal(new Vector3(0f, 0.036f, -0.0185f), blush.localPosition);
        Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), blush.localScale);
        // The charm sits one unit below its anchor and plays "Holy (2)".
        pm.MakeParticle(girl, ParticleManager.Ptype.Charm);
        Transform charm = girl.GetComponentInChildren<EffectAnime>().transform;
        Assert.Equal(-1f, charm.localPosition.y);
        Assert.Equal("Holy (2)", PlayedSe());

        // Eleven sparks are requested at x = 0 to 10. Ten remain, the newest at x = 10 is playing
        // and none is left at x = 0.
        for (int i = 0; i <= 10; i++) pm.MakeParticle(new Vector3(i, 0f, 0f), Quaternion.identity, ParticleManager.Ptype.SparkSmoke1);
        ParticleSystem[] sparks = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name.StartsWith("SparkSmoke1")).ToArray();
        Assert.Equal(10, sparks.Length);
        Assert.Contains(sparks, p => p.transform.position.x == 10f && p.isPlaying);
        Assert.DoesNotContain(sparks, p => p.transform.position.x == 0f);

        // After 10.1 s the ZZZ is unparented and inactive, and the charm object is gone.
        Engine.StepSeconds(10.1f);
        Assert.True(zzz.transform.parent == null && !zzz.activeSelf);
        Assert.True(charm == null);
        NoErrors();
    }

    [Fact]
    public void DecalsAndSpentSparksVanishAndAShowerPlaysWhileThePlayerStandsInIt()
    {
        GameObject player = null, decal = null, spark = null, steam = null;
        ParticleParentSetStartTrigger spot = null;
        Engine.Build(() =>
        {
            player = Player();
            // A child trigger tagged "Player" must not start the shower; only the player's own
            // collider does.
            Go("Sense", player.transform, "Player").AddComponent<SphereCollider>().isTrigger = true;
            (decal = Go("BulletHole")).AddComponent<DecalDestroyer>();
            var main = (spark = Go("Spark")).AddComponent<ParticleSystem>().main;
            main.loop = false;
            // With a duration of 1 and a lifetime of 0.5, the last particle dies at about 1.5 s.
            // The spark still exists at 1.4 s and is gone by 1.7 s.
            main.duration = 1f;
            main.startLifetime = 0.5f;
            spark.AddComponent<ParticleKiller>();
            main = (steam = Go("Shower")).AddComponent<ParticleSystem>().main;
            main.playOnAwake = false;
            steam.SetActive(false);
            // The shower is expected to play at the spot's position, (3, 0, 0), while the player
            // stands in its trigger.
            spot = Go("ShowerSpot").AddComponent<ParticleParentSetStartTrigger>();
            spot.transform.position = new Vector3(3f, 0f, 0f);
            spot.ParticleObj = steam;
        });
        Engine.Step();

        Send(spot, "OnTriggerEnter", player.transform.Find("Sense").GetComponent<Collider>());
        Assert.False(steam.activeSelf);
        Send(spot, "OnTriggerEnter", Of<Collider>(player));
        Assert.True(steam.activeSelf && Of<ParticleSystem>(steam).isEmitting);
        Assert.Equal(new Vector3(3f, 0f, 0f), steam.transform.position);
        // Leaving stops the shower's emission.
        Send(spot, "OnTriggerExit", Of<Collider>(player));
        Assert.False(Of<ParticleSystem>(steam).isEmitting);

        Engine.StepSeconds(1.4f);
        Assert.True(spark != null);
        Engine.StepSeconds(0.3f);
        Assert.True(spark == null);
        // At 4.9 s the decal remains, and by 5.1 s it is destroyed.
        Engine.StepSeconds(3.2f);
        Assert.True(decal != null);
        Engine.StepSeconds(0.2f);
        Assert.True(decal == null);
        NoErrors();
    }
}
