/*
 * Drives the character-maker scene through its button handlers and checks the bodies, materials,
 * camera targets, locks and saved values that result. Art registers the prefabs under their
 * Resources paths and installs a scene builder, so OpenMaker's load of "CharaMake" runs
 * MakerScene, which wires the maker, canvas and helper singletons by reflection with Set. Tests
 * read results back through the shared Mats dictionary and through helpers such as Worn, Face and
 * Mark. Each test calls Art before OpenMaker because Art clears Mats and rebuilds every prefab and
 * the builder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameSceneHelper;
using Object = UnityEngine.Object;

/// <summary>The character maker and unlocking its items by video.</summary>
public class CharaMakeTests : TestScene
{
    // Placeholder art by name: the materials the maker recolours are the prefabs' own, so a test reads them here.
    static readonly Dictionary<string, Material> Mats = new Dictionary<string, Material>();
    /// <summary>
    /// Two UV offsets handed to the boy's school outfit. With two entries, the UV offset button
    /// steps from index 0 to 1 and then wraps back to 0, as the first test checks.
    /// </summary>
    static readonly Vector2[] Patterns = { Vector2.zero, new Vector2(0.5f, 0f) };

    /// <summary>
    /// Builds a material on the given shader, or on Standard when none is given, and stores it
    /// under its name. A later call with the same name overwrites the entry, so asserts always see
    /// the newest material of that name.
    /// </summary>
    static Material Mat(string name, Shader shader = null)
    {
        return Mats[name] = new Material(shader ?? Shader.Find("Standard")) { name = name };
    }

    /// <summary>
    /// Makes a prefab whose colour info holds one material plus a start colour and start colour
    /// number 22. The first test expects hair10's material to carry exactly this start colour when
    /// the maker opens, so (0.4, 0.14, 0) is the baseline that later colour picks replace.
    /// </summary>
    static GameObject Item(string name, string mat)
    {
        GameObject go = Engine.CreatePrefab(name);
        MaterialChangeColorInfo info = go.AddComponent<MaterialChangeColorInfo>();
        info.m_mate = new[] { Mat(mat) };
        info.StartColor = new[] { new Color(0.4f, 0.14f, 0f) };
        info.StartColorNum = new[] { 22 };
        return go;
    }

    /// <summary>The prefabs (outfits under their Resources paths, faces, hairstyles, glasses, accessories) and the maker scene's builder.</summary>
    static void Art()
    {
        // Clearing first keeps materials left over from an earlier test out of this test's
        // asserts.
        Mats.Clear();
        // Every outfit gets an Animator, which is how Worn finds the one body on screen; only the
        // boy's school outfit gets the two patterns.
        Prefab("CharaMakeBoy/Boku(Make", Mat("boy0"), Patterns, typeof(Animator));
        Prefab("CharaMakeBoy/taxido_otoko(Make", Mat("taxido"), null, typeof(Animator));
        Prefab("CharaMakeBoy/costume_dog(Make", Mat("dog"), null, typeof(Animator));
        Prefab("CharaMakeGirl/tamakiItokoBody(Make", Mat("girl0"), null, typeof(Animator));
        // The gym outfit carries two materials, top then pants, so that
        // ButtonChangeEditingMaterial(1) in the first test sends a colour to the pants rather than
        // the top.
        GameObject gym = Prefab("CharaMakeGirl/MobGirlGymCloth(Make", Mat("gymTop"), null, typeof(Animator));
        gym.GetComponent<MaterialChangeColorInfo>().m_mate = new[] { Mats["gymTop"], Mat("gymPants") };
        Prefab("CharaMakeGirl/2_enji_f(Make", Mat("enji"), null, typeof(Animator));
        Prefab("CharaMakeGirl/2_sentai(Make", Mat("sentai"), null, typeof(Animator));
        Prefab("CharaMakeGirl/MobGirl_Hakutyou(Make", Mat("hakutyo"), null, typeof(Animator));
        // The eye shader exposes _Hue, _Sat and _Val, the floats the eye-colour button writes and
        // the tests read back with GetFloat.
        Shader hsv = Shader.Create("EyeHSV", "_Color", "_MainTex", "_Hue", "_Sat", "_Val");
        var faces = new List<CharaMakeManager.ValueList>();
        var hairs = new List<CharaMakeManager.ValueList>();
        // Character number c is 0 for the boy and 1 for the girl, matching the index into Cname
        // and the camera targets. Each gets two faces and two hairstyles, so "hair10" means
        // character 1's hairstyle 0.
        for (int c = 0; c < 2; c++)
        {
            GameObject[] f = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                f[i] = Engine.CreatePrefab("face" + c + i);
                // The pupil child holds the face's eye material; tests reach it with
                // Face().Find("pupil").
                GameObject pupil = new GameObject("pupil");
                pupil.transform.SetParent(f[i].transform);
                pupil.AddComponent<MaterialChangeColorInfo>().m_mate = new[] { Mat("eye" + c + i, hsv) };
            }
            faces.Add(new CharaMakeManager.ValueList(f));
            hairs.Add(new CharaMakeManager.ValueList(new[] { Item("hair" + c + "0", "hair" + c + "0"), Item("hair" + c + "1", "hair" + c + "1") }));
        }
        // Index 0 of glasses and accessories is null, the "nothing worn" choice, ahead of two real
        // items; this matches the three buttons built for each set.
        var glasses = new List<GameObject> { null, Item("Goggle", "goggle"), Item("MaruMegane", "maru") };
        var acces = new List<GameObject> { null, Item("RoseBlue", "rose"), Item("CatEar", "catear") };
        // The builder reacts only to "CharaMake" and captures these lists. Each load therefore
        // builds a fresh scene over the same prefabs and materials, which lets the save test reset
        // the colours and then see the maker reapply them.
        SceneManager.SceneBuilder = scene => { if (scene == "CharaMake") MakerScene(faces, hairs, glasses, acces); };
    }

    /// <summary>
    /// Each of the n buttons gets a child named "AdsMark". A test reads whether that child is
    /// active to tell whether the item is still locked behind a video.
    /// </summary>
    static CharaMakeCanvasManager.ItemButtons Items(string kind, int n)
    {
        var set = new CharaMakeCanvasManager.ItemButtons { Buttons = new GameObject[n], AdsMarks = new GameObject[n] };
        for (int i = 0; i < n; i++)
        {
            set.Buttons[i] = new GameObject(kind + i);
            set.AdsMarks[i] = new GameObject("AdsMark");
            set.AdsMarks[i].transform.SetParent(set.Buttons[i].transform);
        }
        return set;
    }

    /// <summary>Scene "CharaMake" as it holds its objects: camera, sound, texts, the maker, its tabs and panels, the name field, the ad panel.</summary>
    static void MakerScene(List<CharaMakeManager.ValueList> faces, List<CharaMakeManager.ValueList> hairs, List<GameObject> glasses, List<GameObject> acces)
    {
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.m_AudioMixer = new AudioMixer("MainMixer");
        // The clip named "buis" is the one the refusal test expects to hear when an item can't be
        // worn.
        Set(sound, "seClips", new[] { new AudioClip("itemmodesem"), new AudioClip("se_button_enter"), new AudioClip("buis") });
        Localize localize = new GameObject("Localize").AddComponent<Localize>();
        foreach (string table in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" }) Set(localize, table, new Localize.Word[0]);
        new GameObject("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
        new GameObject("AdsManager").AddComponent<AdsManager>();

        // One face and one body target per character, at x equal to the character number. Faces
        // sit at height 1.5 and bodies at 0.9, so the hair tab and the outfit tab aim the camera
        // differently.
        Transform[] faceTargets = { new GameObject("FaceTarget0").transform, new GameObject("FaceTarget1").transform };
        Transform[] bodyTargets = { new GameObject("BodyTarget0").transform, new GameObject("BodyTarget1").transform };
        for (int c = 0; c < 2; c++)
        {
            faceTargets[c].position = new Vector3(c, 1.5f, 0f);
            bodyTargets[c].position = new Vector3(c, 0.9f, 0f);
        }
        GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0f, 1f, 4f);
        // The camera starts on the girl's body target because she is the one shown when the maker
        // opens.
        cam.AddComponent<CameraLookAtTargetFreeze>().target = bodyTargets[1];

        CharaMakeManager cm = new GameObject("CharaMakeManager").AddComponent<CharaMakeManager>();
        Set(cm, "Face", faces);
        Set(cm, "Hair", hairs);
        cm.Glasses = glasses;
        cm.HairAcce = acces;
        Set(cm, "CameraTargetFace", faceTargets);
        Set(cm, "CameraTargetBody", bodyTargets);
        Set(cm, "ScrollViewColor", new GameObject("ScrollViewColor"));
        Set(cm, "ScrollViewEyeMate", new GameObject("ScrollViewEyeMate"));
        Set(cm, "ButtonUVOffset", new GameObject("ButtonUVOffset"));
        Set(cm, "ButtonMate1", new GameObject("ButtonMate1", typeof(Button)));
        Set(cm, "ButtonMate2", new GameObject("ButtonMate2", typeof(Button)));
        CanvasAdsUnlockManager ads = new GameObject("CanvasPlayMovieUnlock").AddComponent<CanvasAdsUnlockManager>();
        // The unlock panel starts hidden and appears only when a locked item is picked; several
        // tests assert it is still inactive after refused picks.
        Set(ads, "UnActiveOnStart", true);
        cm.CanvasPlayMovieUnlock = ads.gameObject;

        CharaMakeCanvasManager canvas = new GameObject("CharaMakeCanvasManager").AddComponent<CharaMakeCanvasManager>();
        // Only the outfit tab starts active, which the first test checks before it switches tabs.
        foreach (string tab in new[] { "CanvasCloth", "CanvasHair", "CanvasEye", "CanvasGlasses", "CanvasAcce" })
        {
            Set(canvas, tab, new GameObject(tab));
            ((GameObject)Get(canvas, tab)).SetActive(tab == "CanvasCloth");
        }
        // Outfit and hair buttons are per character: 19 outfits for the boy at index 0 and 17 for
        // the girl at index 1. Glasses and accessories are single sets shared by both, which is
        // why Mark tests which shape it got.
        Set(canvas, "ClothButtons", new[] { Items("Cloth", 19), Items("Cloth", 17) });
        Set(canvas, "HairButtons", new[] { Items("Hair", 2), Items("Hair", 2) });
        Set(canvas, "GlassesButtons", Items("Glasses", 3));
        Set(canvas, "AcceButtons", Items("Acce", 3));
        canvas.Setumei_SpecialAttack = new GameObject("Setumei_SpecialAttack");
        canvas.Setumei_NoWeapons = new GameObject("Setumei_NoWeapons");
        canvas.Setumei_AttackPower = new GameObject("Setumei_AttackPower");
        canvas.Setumei_JumpPower = new GameObject("Setumei_JumpPower");
        canvas.Setumei_MoveSpeed = new GameObject("Setumei_MoveSpeed");
        canvas.Setumei_PistolUp = new GameObject("Setumei_PistolUp");

        GameObject name = new GameObject("InputName", typeof(RectTransform));
        InputField field = name.AddComponent<InputField>();
        InputManager input = name.AddComponent<InputManager>();
        // The end of each edit is passed to the InputManager on the same object; the tests expect
        // the typed text to become the shown character's name.
        field.onEndEdit.AddListener(_ => input.InputName());
        GameObject message = new GameObject("CanvasSystemMassage");
        // The message canvas has a Text child, read back through
        // CanvasSystemMassageManager.Instance.textMes when a pick is refused.
        new GameObject("Text", typeof(Text)).transform.SetParent(message.transform);
        message.AddComponent<CanvasSystemMassageManager>();
        new GameObject("Buttons").AddComponent<ButtonSetting>();
    }

    /// <summary>
    /// Loads the maker through the builder installed by Art, then steps the engine once so the
    /// scene's objects start up before a test looks at them.
    /// </summary>
    static void OpenMaker()
    {
        SceneManager.LoadScene("CharaMake");
        Engine.Step();
    }

    static CharaMakeManager Maker => CharaMakeManager.Instance;
    static ButtonSetting Buttons => Object.FindObjectOfType<ButtonSetting>();
    static CharaMakeCanvasManager Tabs => CharaMakeCanvasManager.Instance;
    /// <summary>
    /// The unlock panel the maker was given in MakerScene.
    /// </summary>
    static GameObject Panel => Maker.CanvasPlayMovieUnlock;

    /// <summary>The one body on screen.</summary>
    static GameObject Worn()
    {
        // Single throws when there are zero bodies or more than one, so each call also proves that
        // the previous outfit was removed when a new one went on.
        return Object.FindObjectsOfType<Animator>().Select(a => a.gameObject).Single(g => g.name.Contains("(Make"));
    }

    static Transform Face()
    {
        // The face is a child named "face" under the worn body's head bone.
        return Bone(Worn(), HumanBodyBones.Head).Find("face");
    }

    static GameObject Tab(string tab)
    {
        return (GameObject)Get(Tabs, tab);
    }

    /// <summary>
    /// Outfit and hair sets are arrays indexed by character, while glasses and accessories are a
    /// single set. For a single set, cnum is ignored and the cast is used instead.
    /// </summary>
    static GameObject Mark(string set, int cnum, int item)
    {
        object buttons = Get(Tabs, set);
        var b = buttons is CharaMakeCanvasManager.ItemButtons[] arr ? arr[cnum] : (CharaMakeCanvasManager.ItemButtons)buttons;
        return b.AdsMarks[item];
    }

    static void TypeName(string name)
    {
        // Activating the field, setting the text and deactivating it is how a typed and confirmed
        // name is simulated.
        InputField field = InputManager.Instance.inputField;
        field.ActivateInputField();
        field.text = name;
        field.DeactivateInputField();
    }

    /// <summary>
    /// Turns 0–255 channels into Unity's 0–1 range; for example, (0, 128, 255) becomes (0, 0.502,
    /// 1).
    /// </summary>
    static Color Palette(int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    [Fact]
    public void MakerDressesTheGirlAndTheBoyInTheChosenItemsAndColours()
    {
        Art();
        OpenMaker();
        CameraLookAtTargetFreeze look = Camera.main.GetComponent<CameraLookAtTargetFreeze>();
        Transform[] faceTargets = (Transform[])Get(Maker, "CameraTargetFace");

        // The girl shows first in her school body, the face on her head and her hair in its start colour; the outfit tab is open.
        Assert.StartsWith("tamakiItokoBody(Make", Worn().name);
        Assert.NotNull(Face().Find("pupil"));
        Assert.True(Face().Find("hair10(Clone)").gameObject.activeSelf);
        Assert.Equal(new Color(0.4f, 0.14f, 0f), Mats["hair10"].color);
        Assert.True(Tab("CanvasCloth").activeSelf && !Tab("CanvasHair").activeSelf);
        Assert.Equal("Rina Tamaki", InputManager.Instance.inputField.text);

        // The hair tab turns the camera to her face, which it eases toward.
        Buttons.ButtonChangeHair();
        Assert.True(Tab("CanvasHair").activeSelf && !Tab("CanvasCloth").activeSelf);
        Assert.Same(faceTargets[1], look.target);
        // Measures the distance before and after 0.2 seconds; a smaller distance shows the camera
        // easing toward the face rather than jumping to it.
        float before = Vector3.Distance(Camera.main.transform.position, faceTargets[1].position);
        Engine.StepSeconds(0.2f);
        Assert.True(Vector3.Distance(Camera.main.transform.position, faceTargets[1].position) < before);
        Buttons.ButtonShowUnlockHair(1);
        // Colour number 14 comes out as pure red, as the assert on hair11 shows.
        Buttons.ButtonChangeColor(14);
        Transform hair = Face().Find("hair11(Clone)");
        // No colour-info object named hair10(Clone) remains, so switching hairstyles destroys the
        // old one instead of hiding it.
        Assert.True(hair.gameObject.activeSelf && !Object.FindObjectsOfType<MaterialChangeColorInfo>().Any(m => m.name == "hair10(Clone)"));
        Assert.Equal(Palette(255, 0, 0), Mats["hair11"].color);

        // Back to the body; a two-material outfit: the colour goes to the material picked with the material buttons.
        Buttons.ButtonChangeCloth();
        Assert.Same(((Transform[])Get(Maker, "CameraTargetBody"))[1], look.target);
        Buttons.ButtonShowUnlockCloth(1);
        Assert.StartsWith("MobGirlGymCloth(Make", Worn().name);
        // The very same hair instance survives the outfit change.
        Assert.Same(hair, Face().Find("hair11(Clone)"));
        // Colour 64 goes to material 0, the top. After the editing material is switched to 1,
        // colour 44 goes to the pants; the two asserts show each material kept its own colour.
        Buttons.ButtonChangeColor(64);
        Buttons.ButtonChangeEditingMaterial(1);
        Buttons.ButtonChangeColor(44);
        Assert.Equal(Palette(0, 128, 255), Mats["gymTop"].color);
        Assert.Equal(Palette(9, 255, 0), Mats["gymPants"].color);

        // Eye colour by hue, saturation and value; the next face keeps the hair.
        Buttons.ButtonChangeEye();
        Buttons.ButtonChangeEyeMate(7);
        // Eye colour 7 sets hue 227, saturation 2 and value 2 on the first face's eye material.
        Assert.Equal(new[] { 227f, 2f, 2f }, new[] { "_Hue", "_Sat", "_Val" }.Select(Mats["eye10"].GetFloat));
        Buttons.ButtonChangeFace();
        // After the face changes, the pupil uses the second face's material, and the hair is still
        // found under the new face.
        Assert.Same(Mats["eye11"], Face().Find("pupil").GetComponent<MaterialChangeColorInfo>().m_mate[0]);
        Assert.NotNull(Face().Find("hair11(Clone)"));

        // The typed name is hers; the boy keeps his own.
        TypeName("Aoi");
        // Index 1 of Cname is the girl's name.
        Assert.Equal("Aoi", Maker.Cname[1]);

        // The boy: built on first switch, his patterned outfit steps through its UV offsets and wraps.
        Buttons.ButtonChangeGender();
        Assert.StartsWith("Boku(Make", Worn().name);
        Assert.Equal("Taiga Yuki", InputManager.Instance.inputField.text);
        Buttons.ButtonChangeCloth();
        Assert.True(((GameObject)Get(Maker, "ButtonUVOffset")).activeSelf);
        // Two presses walk through both entries of Patterns and wrap back to the first.
        Buttons.ButtonChangeUVOffset();
        Assert.Equal(Patterns[1], Mats["boy0"].mainTextureOffset);
        Buttons.ButtonChangeUVOffset();
        Assert.Equal(Patterns[0], Mats["boy0"].mainTextureOffset);
        // Switching back shows the girl still in the gym outfit with her typed name.
        Buttons.ButtonChangeGender();
        Assert.StartsWith("MobGirlGymCloth(Make", Worn().name);
        Assert.Equal("Aoi", InputManager.Instance.inputField.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DraggingInTheLeftThirdTurnsThePreviewAtMostTenDegreesAFrame()
    {
        Art();
        OpenMaker();
        Transform body = Worn().transform;
        try
        {
            // The pointer is inside the left third, but no button is held yet, so the body must
            // not turn.
            Input.SetMouse(new Vector3(Screen.width / 3 - 10, 500f, 0f));
            Input.SetAxis("Mouse X", 4f);
            Engine.Step();
            Assert.Equal(0f, body.eulerAngles.y);
            // With button 0 held, a Mouse X of 4 turns the body by −4°, which reads as 356°. A
            // Mouse X of −25 would turn it by +25°, but the turn is capped at 10°, so 356 + 10
            // wraps to 6°.
            Input.SetMouse(0, true);
            Engine.Step();
            Assert.Equal(356f, body.eulerAngles.y, 3);
            Input.SetAxis("Mouse X", -25f);
            Engine.Step();
            Assert.Equal(6f, body.eulerAngles.y, 3);
            // Over the item panels (the rest of the screen) the drag does nothing.
            Input.SetMouse(new Vector3(Screen.width / 3 + 10, 500f, 0f));
            Engine.Step(3);
            Assert.Equal(6f, body.eulerAngles.y, 3);
        }
        finally
        {
            // Input state is global to the engine, so it is reset even when an assert fails.
            Input.ResetInputAxes();
            Input.SetMouse(Vector3.zero);
        }
    }

    static bool[] Notes()
    {
        // The flags come in the order attack power, special attack, no weapons, pistol up.
        return new[] { Tabs.Setumei_AttackPower, Tabs.Setumei_SpecialAttack, Tabs.Setumei_NoWeapons, Tabs.Setumei_PistolUp }.Select(n => n.activeSelf).ToArray();
    }

    [Fact]
    public void SentaiSuitRefusesHeadItemsEnjiRefusesAccessoriesAndPerkNotesFollowTheOutfit()
    {
        Art();
        OpenMaker();
        Text message = CanvasSystemMassageManager.Instance.textMes;
        GameObject box = CanvasSystemMassageManager.Instance.gameObject;
        Assert.Equal(new bool[4], Notes());

        // The hero suit hides her hair and refuses hair, glasses and accessories with a buzz and a note.
        Buttons.ButtonChangeCloth(6);
        Assert.StartsWith("2_sentai(Make", Worn().name);
        Assert.False(Face().Find("hair10(Clone)").gameObject.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, Notes());
        // The refused hair pick shows the message box with "Can not equip" and plays the "buis"
        // clip.
        Buttons.ButtonShowUnlockHair(1);
        Assert.True(box.activeSelf);
        Assert.Equal("Can not equip", message.text);
        Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "buis");
        Buttons.ButtonShowUnlockGlasses(1);
        Buttons.ButtonShowUnlockAcce(1);
        // Glasses and accessory picks are refused as well. No unlock panel opens, and the face
        // keeps only its pupil and the hidden hair.
        Assert.Null(Face().Find("hair11(Clone)"));
        Assert.False(Panel.activeSelf);
        Assert.Equal(2, Face().childCount); // the pupil and the hair
        // The message box hides itself within 2.1 seconds.
        Engine.StepSeconds(2.1f);
        Assert.False(box.activeSelf);

        // The red track suit is raised and shrunk, brings the hair back, takes hair but not accessories.
        Buttons.ButtonChangeCloth(3);
        Assert.Equal(new Vector3(0f, 0.08f, 0f), Worn().transform.position);
        Assert.Equal(Vector3.one * 0.84f, Worn().transform.localScale);
        Assert.True(Face().Find("hair10(Clone)").gameObject.activeSelf);
        Assert.Equal(new bool[4], Notes());
        // An accessory is refused with the message box. Hair 1 is worn, and glasses 1, being
        // locked, opens the unlock panel.
        Buttons.ButtonShowUnlockAcce(1);
        Assert.False(Panel.activeSelf);
        Assert.True(box.activeSelf);
        Buttons.ButtonShowUnlockHair(1);
        Assert.NotNull(Face().Find("hair11(Clone)"));
        Buttons.ButtonShowUnlockGlasses(1);
        Assert.True(Panel.activeSelf);

        // Perks: the swan costume has special attacks without weapons, the dog suit shrinks for the girl, the tuxedo powers the pistol.
        Buttons.ButtonChangeCloth(7);
        Assert.Equal(new[] { false, true, true, false }, Notes());
        Assert.Equal(Vector3.zero, Worn().transform.position);
        Buttons.ButtonChangeCloth(4);
        Assert.Equal(Vector3.one * 0.87f, Worn().transform.localScale);
        Assert.Equal(new bool[4], Notes());
        Buttons.ButtonChangeGender();
        // The boy's outfit 12 turns on only the pistol-up note.
        Buttons.ButtonChangeCloth(12);
        Assert.Equal(new[] { false, false, false, true }, Notes());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LookIsSavedOnLeavingForTheTitleAndIsWornAgainNextTime()
    {
        Art();
        OpenMaker();
        // These picks touch each saved value: the outfit colour, hair 1 in colour 14, eye colour
        // 7, the girl's name, and the boy's second pattern.
        Buttons.ButtonChangeColor(64);
        Buttons.ButtonChangeHair();
        Buttons.ButtonShowUnlockHair(1);
        Buttons.ButtonChangeColor(14);
        Buttons.ButtonChangeEye();
        Buttons.ButtonChangeEyeMate(7);
        TypeName("Aoi");
        Buttons.ButtonChangeCloth();
        Buttons.ButtonChangeGender();
        Buttons.ButtonChangeUVOffset();
        CharaMakeManager maker = Maker;

        // The title button leaves after a delay; 1.1 seconds later the title scene is active and
        // the maker object has been destroyed.
        Buttons.ButtonTitleOnCharaMake();
        Engine.StepSeconds(1.1f);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.True(maker == null);
        // Keys are "_Chara{c}_Slot0" plus a field name, with arrays indexed by character number.
        // For example, the girl's hair colour sits at row 1, material 0, with value 14.
        Assert.Equal(1, ES3.Load<int[]>("_Chara1_Slot0HairNum")[1]);
        Assert.Equal(14, ES3.Load<int[,]>("_Chara1_Slot0HairMateColor")[1, 0]);
        Assert.Equal(64, ES3.Load<int[,]>("_Chara1_Slot0ClothMateColor")[0, 0]);
        Assert.Equal(7, ES3.Load<int[]>("_Chara1_Slot0EyeColorNum")[1]);
        Assert.Equal(1, ES3.Load<int[,]>("_Chara0_Slot0MateUVOffsetNum")[0, 0]);
        Assert.Equal("Aoi", ES3.Load<string>("_Chara1_Slot0Cname"));
        Assert.Equal("Taiga Yuki", ES3.Load<string>("_Chara0_Slot0Cname"));
        // The girl's outfit 2 is still saved as locked.
        Assert.True(ES3.Load<bool[]>("LockClothingGirl")[2]);

        // Next time (the prefabs' own colours again) the maker puts the saved look back on.
        foreach (Material m in Mats.Values)
        {
            m.color = Color.white;
            m.mainTextureOffset = Vector2.zero;
            m.SetFloat("_Hue", 0f);
        }
        OpenMaker();
        Assert.Equal(Palette(0, 128, 255), Mats["girl0"].color);
        Assert.NotNull(Face().Find("hair11(Clone)"));
        Assert.Equal(Palette(255, 0, 0), Mats["hair11"].color);
        Assert.Equal(227f, Mats["eye10"].GetFloat("_Hue"));
        Assert.Equal("Aoi", InputManager.Instance.inputField.text);
        // Switching to the boy and back reapplies each character's own saved look without
        // disturbing the other's.
        Buttons.ButtonChangeGender();
        Assert.Equal(Patterns[1], Mats["boy0"].mainTextureOffset);
        Assert.Equal(Palette(0, 128, 255), Mats["girl0"].color);
        Buttons.ButtonChangeGender();
        Assert.Equal(Palette(0, 128, 255), Mats["girl0"].color);
        Assert.Empty(Engine.Exceptions);
    }

    static bool[] Marks(string set, int cnum, int n)
    {
        // Reads the active state of the first n lock marks in one set, in button order.
        return Enumerable.Range(0, n).Select(i => Mark(set, cnum, i).activeSelf).ToArray();
    }

    [Fact]
    public void LockedItemOffersAVideoAndIsUnlockedAndWornOnlyWhenTheVideoEnds()
    {
        // Clears the video SDK helper's state left by earlier tests.
        SochoSdk.StandInReset();
        Art();
        OpenMaker();
        // Ad marks on the locked items: all but the first, except that the second outfit and hairstyle are free.
        Assert.Equal(new[] { false, false, true, true }, Marks("ClothButtons", 1, 4));
        Buttons.ButtonChangeGlasses();
        Assert.Equal(new[] { false, true, true }, Marks("GlassesButtons", 0, 3));
        Buttons.ButtonChangeCloth();

        // Picking a locked outfit opens the panel with its type and number but leaves the current
        // body on.
        Buttons.ButtonShowUnlockCloth(3);
        CanvasAdsUnlockManager offer = Panel.GetComponent<CanvasAdsUnlockManager>();
        Assert.True(Panel.activeSelf);
        Assert.Equal(CanvasAdsUnlockManager.Type.Cloth, offer.Unlocktype);
        Assert.Equal(3, offer.UnlockNum);
        Assert.StartsWith("tamakiItokoBody(Make", Worn().name);

        // Watching: nothing unlocks until the video has played to the end.
        Buttons.ButtonUnlock();
        Engine.StepSeconds(1f);
        Assert.True(Panel.activeSelf && Mark("ClothButtons", 1, 3).activeSelf);
        Assert.StartsWith("tamakiItokoBody(Make", Worn().name);
        Assert.False(ES3.KeyExists("LockClothingGirl"));
        // Only completion closes the panel and wears the outfit. It also clears its mark and saves
        // the girl's lock as false, while the boy's outfit 3 stays locked.
        SochoSdk.StandInCompleteVideo();
        Assert.False(Panel.activeSelf);
        Assert.StartsWith("2_enji_f(Make", Worn().name);
        Assert.False(Mark("ClothButtons", 1, 3).activeSelf);
        Assert.False(ES3.Load<bool[]>("LockClothingGirl")[3]);
        Assert.True(ES3.Load<bool[]>("LockClothingBoy")[3]);

        // A video closed early unlocks nothing; glasses unlocked by the girl are the boy's too, outfits are not.
        Buttons.ButtonShowUnlockGlasses(2);
        Buttons.ButtonUnlock();
        // Cancelling leaves the panel open and the glasses off; a second, completed video puts
        // them on.
        SochoSdk.StandInCancelVideo();
        Assert.True(Panel.activeSelf);
        Assert.Null(Face().Find("MaruMegane(Clone)"));
        Buttons.ButtonUnlock();
        SochoSdk.StandInCompleteVideo();
        Assert.True(Face().Find("MaruMegane(Clone)").gameObject.activeSelf);
        // Glasses unlocks are shared, so the boy sees glasses 2 unmarked, but his outfit 3 is
        // still marked.
        Buttons.ButtonChangeGender();
        Buttons.ButtonChangeGlasses();
        Assert.Equal(new[] { false, true, false }, Marks("GlassesButtons", 0, 3));
        Buttons.ButtonChangeCloth();
        Assert.True(Mark("ClothButtons", 0, 3).activeSelf);

        // The unlocks are kept for the next visit.
        Buttons.ButtonTitleOnCharaMake();
        Engine.StepSeconds(1.1f);
        OpenMaker();
        Assert.StartsWith("2_enji_f(Make", Worn().name);
        Assert.Equal(new[] { false, false, true, false }, Marks("ClothButtons", 1, 4));
        Assert.Empty(Engine.Exceptions);
    }
}
