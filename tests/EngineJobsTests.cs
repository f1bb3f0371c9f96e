/*
 * Builds standalone gameplay components straight onto new objects and drives them by sending their
 * Unity message methods or by stepping engine time. The tests cover a swimming zone, fading skid
 * marks, a falling chapel bell, a cup ride that carries riders, and a chase camera with a facing
 * sign. Each test sets up all the objects it needs.
 */
using Opsive.ThirdPersonController;
using UnityEngine;
using Xunit;
using SwimAbility = Opsive.ThirdPersonController.Wrappers.Abilities.Swim;

/// <summary>Jobs whose files need none of the game's missing classes: the swimming zone, skid marks, the chapel bell, the spinning cup ride and the chase camera with billboards.</summary>
public class EngineJobsTests : TestScene
{
    [Fact]
    public void NpcStopsSwimmingInTheZoneButThePlayerDoesNot()
    {
        SwimUnActive zone = new GameObject("SwimZone").AddComponent<SwimUnActive>();
        GameObject npc = new GameObject("Npc") { tag = "Character 1" };
        SwimAbility npcSwim = npc.AddComponent<SwimAbility>();
        Collider npcCol = npc.AddComponent<CapsuleCollider>();
        GameObject player = new GameObject("Player") { tag = "Player" };
        SwimAbility playerSwim = player.AddComponent<SwimAbility>();
        npcSwim.StartAbility();
        playerSwim.StartAbility();

        // An object tagged "Character 1" entering the zone stops swimming, while the one tagged
        // "Player" keeps swimming.
        Send(zone, "OnTriggerEnter", npcCol);
        Send(zone, "OnTriggerEnter", player.AddComponent<CapsuleCollider>());

        Assert.False(npcSwim.IsActive);
        Assert.True(playerSwim.IsActive);
    }

    [Fact]
    public void SkidMarkFadesAfterItsDelayAndIsThenDestroyed()
    {
        GameObject mark = new GameObject("Skidmark");
        LineRenderer line = mark.AddComponent<LineRenderer>();
        line.sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.white };
        mark.AddComponent<SkidmarkDestroyer>();

        // At 4.9 seconds the mark is still opaque. By 6.9 seconds it has started to fade but still
        // exists, and by 12.9 seconds it has been destroyed.
        Engine.StepSeconds(4.9f);
        Assert.Equal(1f, line.material.color.a);
        Engine.StepSeconds(2f);
        Assert.True(line.material.color.a < 1f);
        Assert.True(mark != null);
        Engine.StepSeconds(6f);
        Assert.True(mark == null);
    }

    [Fact]
    public void ChapelBellFallsOnlyOnceItsHealthIsGoneAndSoundsOnEveryHit()
    {
        GameObject bell = new GameObject("Bell");
        // The bell stays inactive while its body, sound and 30 maximum health are set, so its
        // start-up runs only once it is activated with these in place.
        bell.SetActive(false);
        Rigidbody body = bell.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezeAll;
        AudioSource source = bell.AddComponent<AudioSource>();
        ChapelBellFallTriger health = bell.AddComponent<ChapelBellFallTriger>();
        Set(health, "m_MaxHealth", 30f);
        health.SetDamageSound(new AudioClip("bell"));
        bell.SetActive(true);

        // 10 damage leaves 20 health and the bell frozen; 20 more uses up the rest and frees every
        // constraint.
        health.Damage(10f, Vector3.zero, Vector3.zero, 0f, null, bell);
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        health.Damage(20f, Vector3.zero, Vector3.zero, 0f, null, bell);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);

        // Stopping the source first shows that the floor hit itself starts the bell sound.
        source.Stop();
        Send(health, "OnCollisionEnter", new Collision(new GameObject("Floor").AddComponent<BoxCollider>()));
        Assert.True(source.isPlaying);
        Assert.Equal("bell", source.clip.name);
    }

    [Fact]
    public void CupCarriesWhoStandsOnItUntilTheyStepOffOrTouchTheReset()
    {
        // These tables are static and would otherwise keep riders from an earlier test; they hold
        // ten slots each.
        CupDodaiColls.Hits = new int[10, 10];
        CupDodaiColls.hitChara = new GameObject[10];
        GameObject cup = new GameObject("Cup");
        GameObject floor = new GameObject("Floor");
        floor.transform.SetParent(cup.transform);
        floor.AddComponent<CupDodaiColls>();
        CupDodaiColReset reset = new GameObject("Reset").AddComponent<CupDodaiColReset>();
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        Collision touch = new Collision(player.AddComponent<CapsuleCollider>());
        Engine.Step();

        Send(floor.GetComponent<CupDodaiColls>(), "OnCollisionEnter", touch);
        Assert.Same(cup.transform, player.transform.parent);
        Send(floor.GetComponent<CupDodaiColls>(), "OnCollisionExit", touch);
        Assert.Null(player.transform.parent);

        // Touching the reset while riding removes the parent and makes the rider's body
        // non-kinematic again, after which CheckChara returns −1 for the player.
        Send(floor.GetComponent<CupDodaiColls>(), "OnCollisionEnter", touch);
        player.GetComponent<Rigidbody>().isKinematic = true;
        Send(reset, "OnCollisionEnter", touch);
        Assert.Null(player.transform.parent);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(-1, CupDodaiColls.CheckChara(touch));

        // Eleven others step on and off; the player still rides.
        for (int i = 0; i < 11; i++)
        {
            Collision c = new Collision(new GameObject("Kid") { tag = "Enemy" }.AddComponent<CapsuleCollider>());
            Send(floor.GetComponent<CupDodaiColls>(), "OnCollisionEnter", c);
            Send(floor.GetComponent<CupDodaiColls>(), "OnCollisionExit", c);
        }
        Send(floor.GetComponent<CupDodaiColls>(), "OnCollisionEnter", touch);
        Assert.Same(cup.transform, player.transform.parent);
    }

    [Fact]
    public void ChaseCameraTrailsItsTargetAndBillboardsFaceTheCamera()
    {
        GameObject target = new GameObject("Car");
        target.transform.position = new Vector3(10f, 0f, 10f);
        GameObject camObj = new GameObject("Main Camera") { tag = "MainCamera" };
        camObj.AddComponent<Camera>();
        CameraScript chase = camObj.AddComponent<CameraScript>();
        chase.target = target.transform;
        GameObject sign = new GameObject("Sign", typeof(RectTransform));
        sign.transform.position = new Vector3(0f, 0f, 30f);
        sign.AddComponent<CanvasObjRotate>();
        Canvas canvas = sign.AddComponent<Canvas>();
        sign.AddComponent<CanvasSortNum>();

        // Ten seconds lets the camera settle chase.distance behind the target along −z at
        // chase.height, looking at it, while the sign turns to face the camera.
        Engine.StepSeconds(10f);

        Vector3 back = target.transform.position - Vector3.forward * chase.distance;
        Assert.True(Vector3.Distance(new Vector3(back.x, 0f, back.z), new Vector3(camObj.transform.position.x, 0f, camObj.transform.position.z)) < 0.1f);
        Assert.True(Mathf.Abs(camObj.transform.position.y - chase.height) < 0.1f);
        Assert.True(Vector3.Angle(camObj.transform.forward, target.transform.position - camObj.transform.position) < 0.5f);
        Assert.True(Vector3.Angle(sign.transform.forward, camObj.transform.position - sign.transform.position) < 0.5f);
        Assert.Equal(2, canvas.sortingOrder);
    }
}
