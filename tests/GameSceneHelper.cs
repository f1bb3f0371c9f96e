using System;
using System.Collections.Generic;
using System.Linq;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Input;
using Opsive.ThirdPersonController.Integrations.EVP;
using Opsive.ThirdPersonController.UI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using W = Opsive.ThirdPersonController.Wrappers;
using WA = Opsive.ThirdPersonController.Wrappers.Abilities;

/// <summary>The game scene's objects and the character prefabs, as the scene and prefabs hold them, with blank placeholder art.</summary>
public static class GameSceneHelper
{
    /// <summary>What a playable body carries (the "CharaPlayer..." prefabs); the scene's dummies also have the abilities the swap adds when a body lacks them.</summary>
    public static readonly Type[] Kit = { typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(CharacterStatus),
        typeof(CharacterAI), typeof(NavMeshAgent), typeof(W.NavMeshAgentBridge), typeof(W.RigidbodyCharacterController), typeof(W.AnimatorMonitor),
        typeof(W.Inventory), typeof(ControlFreak2Input), typeof(W.ControllerHandler), typeof(W.InventoryHandler), typeof(W.CharacterHealth),
        typeof(W.CharacterRespawner), typeof(W.CharacterIK), typeof(W.CharacterFootsteps), typeof(ChatEvent), typeof(RagdollGenerater), typeof(WA.Sit),
        typeof(DriveEdyVehicle), typeof(GenericAction), typeof(WA.PickupItem), typeof(Fly), typeof(Dive), typeof(WA.Swim), typeof(Die) };
    public static readonly Type[] DummyOnly = { typeof(WA.Ride), typeof(SegwayRide), typeof(Sleep), typeof(Carry), typeof(EnemyHitTrigger) };

    /// <summary>A humanoid rig under go (root/Hips/Spine/Chest/Neck/Head) and a skinned "Body" wearing mat, recoloured through MaterialChangeColorInfo.</summary>
    public static GameObject Rig(GameObject go, Material mat = null, params Vector2[] offsets)
    {
        Transform p = go.transform;
        foreach (string bone in new[] { "root", "Hips", "Spine", "Chest", "Neck", "Head" })
        {
            Transform b = new GameObject(bone).transform;
            b.SetParent(p, false);
            p = b;
        }
        if (mat != null)
        {
            GameObject body = new GameObject("Body");
            body.transform.SetParent(go.transform, false);
            body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
            MaterialChangeColorInfo info = go.AddComponent<MaterialChangeColorInfo>();
            info.m_mate = new[] { mat };
            info.m_render = new Renderer[] { body.GetComponent<SkinnedMeshRenderer>() };
            info.Offsets = offsets;
            info.StartColor = new Color[0];
            info.StartColorNum = info.eleA = info.eleB = new int[0];
        }
        return go;
    }

    /// <summary>A prefab registered under its Resources path, named like its file.</summary>
    public static GameObject Prefab(string path, Material mat, Vector2[] offsets, params Type[] components)
    {
        GameObject go = Rig(Engine.CreatePrefab(path.Substring(path.IndexOf('/') + 1), components), mat, offsets ?? new Vector2[0]);
        Resources.Register(path, go);
        return go;
    }

    public static Transform Bone(GameObject chara, HumanBodyBones bone)
    {
        return chara.GetComponent<Animator>().GetBoneTransform(bone);
    }

    /// <summary>
    /// The game scene: SystemManager with the camera, HUD, blob shadow and the two placeholder dummies (slot player is
    /// the one in control), the TPC manager, the Scheduler, and the save and student managers whose own start-up (loading
    /// a game, spawning students) belongs to other jobs, so they are kept disabled.
    /// </summary>
    public static SystemManager BuildGameScene(int player, GameObject ragdoll, Vector3[] spots)
    {
        SystemManager sm = new GameObject("SystemManager").AddComponent<SystemManager>();
        new GameObject("CharaMakeTPCManager").AddComponent<CharaMakeTPCManager>();
        new GameObject("Scheduler").AddComponent<W.Scheduler>();
        GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        sm.m_CameraController = cam.AddComponent<W.CameraController>();
        sm.UI_Canvas = new GameObject("UI_Canvas");
        HealthMonitor hud = new GameObject("HealthMonitor").AddComponent<HealthMonitor>();
        hud.transform.SetParent(sm.UI_Canvas.transform);
        TestScene.Set(hud, "m_HealthSlider", new GameObject("HealthSlider").AddComponent<Slider>());
        sm.m_HealthMonitor = hud;
        sm.BlobShadow = new GameObject("BlobShadow");
        sm.BlobShadow.AddComponent<Projector>();
        sm.m_AbilityIndicatorTexts = new GameObject("AbilityIndicatorTexts");
        new GameObject("Text", typeof(Text)).transform.SetParent(sm.m_AbilityIndicatorTexts.transform);
        for (int c = 0; c < 2; c++)
        {
            GameObject d = Rig(new GameObject("CharaMakeDummy" + c) { tag = c == player ? "Player" : "Character 1" });
            foreach (Type t in Kit.Concat(DummyOnly)) d.AddComponent(t);
            TestScene.Set(d.AddComponent<CharaMakeDummy>(), "CharaNum", c);
            d.transform.position = spots[c];
            Transform jet = new GameObject("JetPack").transform;
            jet.SetParent(Bone(d, HumanBodyBones.Spine), false);
            new GameObject("JetPackFire").AddComponent<JetPackFireN.JetPackFire>().transform.SetParent(jet, false);
            new GameObject("JetPack").AddComponent<JetPackOpenClose>().transform.SetParent(jet, false);
            d.GetComponent<RagdollGenerater>().RagdollCopy = ragdoll;
            d.GetComponent<W.CharacterHealth>().MaxHealth = 150f;
            CharacterStatus cs = d.GetComponent<CharacterStatus>();
            cs.ID = c;
            cs.Sex = c;
            cs.Money = 1000 * (c + 1);
            sm.ChangeCharacter[c] = d;
        }
        sm.m_CharaNum = player;
        sm.m_Character = sm.ChangeCharacter[player];
        GameObject saves = new GameObject("SaveGameManager");
        saves.AddComponent<SaveGameManager>().enabled = false;
        StudentManager students = saves.AddComponent<StudentManager>();
        students.enabled = false;
        students.Clerks = Enumerable.Range(0, 5).Select(i => new GameObject("Clerk" + i)).ToArray();
        return sm;
    }

    /// <summary>The "LoadGameLaunch" scene: the maker's manager, with a face and hair for each look, and the launcher.</summary>
    public static void LoadGameLaunchScene()
    {
        var faces = new List<CharaMakeManager.ValueList>();
        var hairs = new List<CharaMakeManager.ValueList>();
        for (int c = 0; c < 2; c++)
        {
            GameObject face = Engine.CreatePrefab("face" + c);
            new GameObject("pupil").transform.SetParent(face.transform);
            faces.Add(new CharaMakeManager.ValueList(new[] { face }));
            hairs.Add(new CharaMakeManager.ValueList(new[] { Engine.CreatePrefab("hair" + c) }));
        }
        CharaMakeManager maker = new GameObject("CharaMakeManager").AddComponent<CharaMakeManager>();
        TestScene.Set(maker, "Face", faces);
        TestScene.Set(maker, "Hair", hairs);
        new GameObject("LoadGameLaunch").AddComponent<LoadGameLaunch>();
    }

    /// <summary>
    /// Records the scenes a start from the title loads; "LoadGameLaunch" holds its objects, with the maker's two
    /// default bodies for a start that never opened the maker.
    /// </summary>
    public static List<string> FollowScenesFromTitle()
    {
        Prefab("CharaMakeBoy/Boku(Make", null, null, typeof(Animator));
        Prefab("CharaMakeGirl/tamakiItokoBody(Make", null, null, typeof(Animator));
        List<string> loaded = new List<string>();
        UnityEngine.SceneManagement.SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            if (name == "LoadGameLaunch") LoadGameLaunchScene();
        };
        return loaded;
    }
}
