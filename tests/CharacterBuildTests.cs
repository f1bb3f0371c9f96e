/*
 * Checks that going through "LoadGameLaunch" replaces the game scene's two dummy characters with
 * playable bodies built from the maker's saved looks. SaveLook writes each character's save keys,
 * and the Make and Player prefab paths supply the bodies. The scene builder creates the launch
 * scene with a LoadGameManager and then the game scene through BuildGameScene. The test asserts
 * that the girl's slot 1 takes control while the boy becomes an AI companion, and that the
 * dummies, the maker and the weapon shop are gone afterwards.
 */
using System.Collections.Generic;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameSceneHelper;

/// <summary>Job 3.2: the game scene's dummies become the bodies built from the saved looks.</summary>
public class CharacterBuildTests : TestScene
{
    /// <summary>
    /// Fills a rows × cols table with fill and then sets one cell. A value of 0 keeps fill, so
    /// Table(30, 3, -1, 3, 0, 14) is all −1 except cell [3, 0], which is 14.
    /// </summary>
    static int[,] Table(int rows, int cols, int fill, int row = 0, int col = 0, int value = 0)
    {
        int[,] t = new int[rows, cols];
        for (int i = 0; i < rows; i++) for (int j = 0; j < cols; j++) t[i, j] = fill;
        t[row, col] = value == 0 ? fill : value;
        return t;
    }

    // The maker's save: the boy (0) in his school outfit with the second pattern, the girl (1) in the red "2_enji_f" outfit.
    static void SaveLook(int c, string name)
    {
        // For example, "_Chara1_Slot0" prefixes every key of the girl's look.
        string k = "_Chara" + c + "_Slot0";
        ES3.Save(k + "FaceNum", new int[6]);
        ES3.Save(k + "HairNum", new int[6]);
        // Arrays are indexed by character number: entry 0 gives the boy outfit 0 and entry 1 gives
        // the girl outfit 3.
        ES3.Save(k + "ClothNum", new[] { 0, 3, 0, 0, 0, 0 });
        // The girl's outfit 3, material 0, gets colour 14, which the build must turn into the pure
        // red asserted on her renderer.
        ES3.Save(k + "ClothMateColor", c == 1 ? Table(30, 3, -1, 3, 0, 14) : Table(30, 3, -1));
        // Pattern 1 for the boy's outfit 0 selects the offset (0.5, 0) that is asserted on his
        // built body.
        ES3.Save(k + "MateUVOffsetNum", Table(10, 30, 0, 0, 0, 1));
        ES3.Save(k + "Cname", name);
    }

    [Fact]
    public void DummiesBecomeTheSavedLooksWithTheChosenSlotInControl()
    {
        SaveLook(0, "Sora");
        SaveLook(1, "Hana");
        Material boyCloth = new Material(Shader.Find("Standard")) { name = "Boku" };
        Material girlCloth = new Material(Shader.Find("Standard")) { name = "enji_f" };
        Vector2[] patterns = { Vector2.zero, new Vector2(0.5f, 0f) };
        // The same material objects go to each character's maker and player prefab, and the
        // asserts read these colours and offsets.
        Prefab("CharaMakeBoy/Boku(Make", boyCloth, patterns, typeof(Animator));
        Prefab("CharaMakeGirl/tamakiItokoBody(Make", new Material(Shader.Find("Standard")), null, typeof(Animator));
        Prefab("CharaMakeGirl/2_enji_f(Make", girlCloth, null, typeof(Animator));
        Prefab("CharaPlayerBoy/Boku(Player", boyCloth, patterns, Kit);
        Prefab("CharaPlayerGirl/2_enji_f(Player", girlCloth, null, Kit);
        // Every built body's RagdollGenerater is expected to point at this ragdoll prefab.
        GameObject ragdoll = Prefab("Ragdoll", null, null, typeof(Animator));
        // The dummies stand at these spots, and each built body must take its dummy's place: the
        // boy at spots[0], the girl at spots[1].
        Vector3[] spots = { new Vector3(3f, 0f, 8f), new Vector3(5f, 0f, 8f) };
        SystemManager sm = null;
        GameObject[] dummies = null;
        SceneManager.SceneBuilder = scene =>
        {
            if (scene == "LoadGameLaunch")
            {
                LoadGameLaunchScene();
                new GameObject("LoadGameManager").AddComponent<LoadGameManager>(); // kept from the title
            }
            if (scene == "Launch")
            {
                sm = BuildGameScene(1, ragdoll, spots);
                dummies = new[] { sm.ChangeCharacter[0], sm.ChangeCharacter[1] };
            }
        };
        // LoadGameLaunch builds both looks and fades into the game scene, where each dummy swaps on its first frame.
        SceneManager.LoadScene("LoadGameLaunch");
        // The fade takes the launch scene to the game scene within 0.2 seconds; one more step lets
        // each dummy do its first-frame swap.
        Engine.StepSeconds(0.2f);
        Assert.Equal("Launch", SceneManager.GetActiveScene().name);
        Engine.Step();

        GameObject girl = sm.ChangeCharacter[1], boy = sm.ChangeCharacter[0];
        Assert.StartsWith("2_enji_f(Player", girl.name);
        Assert.StartsWith("Boku(Player", boy.name);
        Assert.False(dummies[0].activeSelf || dummies[1].activeSelf);
        // The girl's slot is the player: controls, camera, HUD and blob shadow follow her new body.
        Assert.Same(girl, sm.m_Character);
        Assert.Same(girl.GetComponent<CharacterStatus>(), sm.m_CharacterStatus);
        Assert.Equal("Player", girl.tag);
        Assert.Equal("Hana", sm.m_CharacterStatus.Name);
        Assert.Equal("2_enji_f(Player", sm.m_CharacterFileName[1]);
        // The player starts with 2000 money and a full health slider of 150; the blob shadow is
        // re-parented to the new body's root.
        Assert.Equal(2000, sm.m_CharacterStatus.Money);
        Assert.True(girl.GetComponent<ControllerHandler>().enabled && girl.GetComponent<ControllerHandler>().AllowGameplayInput && !girl.GetComponent<CharacterAI>().enabled);
        Assert.False(girl.GetComponent<Rigidbody>().isKinematic);
        Assert.Same(girl, sm.m_CameraController.Character);
        Assert.Equal(150f, ((Slider)Get(sm.m_HealthMonitor, "m_HealthSlider")).value);
        Assert.Same(girl.transform.Find("root"), sm.BlobShadow.transform.parent);
        Assert.False(sm.m_AbilityIndicatorTexts.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(spots[1], girl.transform.position);
        // The boy's slot is an AI companion where his dummy stood.
        Assert.Equal("Character 1", boy.tag);
        Assert.Equal("Sora", boy.GetComponent<CharacterStatus>().Name);
        Assert.True(boy.GetComponent<CharacterAI>().enabled && !boy.GetComponent<ControllerHandler>().enabled);
        Assert.Equal(spots[0], boy.transform.position);
        // The saved look: outfit colour and pattern, the maker's face on the head, the jet pack on the back.
        Assert.Equal(new Color(1f, 0f, 0f), girl.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.color);
        Assert.Equal(new Vector2(0.5f, 0f), boy.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.mainTextureOffset);
        foreach (GameObject body in new[] { girl, boy })
        {
            Assert.NotNull(Bone(body, HumanBodyBones.Head).Find("face/pupil"));
            Assert.NotNull(Bone(body, HumanBodyBones.Chest).Find("JetPack"));
            Assert.True(body.GetComponent<Fly>().CanStartAbility());
            Assert.NotNull(body.GetComponent<EnemyHitTrigger>());
            Assert.Same(ragdoll, body.GetComponent<RagdollGenerater>().RagdollCopy);
        }

        // After 1.1 seconds both dummies are destroyed, the maker singleton is gone, and the
        // weapon shop is hidden.
        Engine.StepSeconds(1.1f);
        Assert.True(dummies[0] == null && dummies[1] == null);
        Assert.True(CharaMakeManager.Instance == null);
        Assert.False(StudentManager.Instance.isVisibleWeaponShop());
        Assert.Empty(Engine.Exceptions);
    }
}
