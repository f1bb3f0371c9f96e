/*
 * Tests for the in-game settings, menu, HUD, radar, help, FPS label, screenshot and link buttons.
 * Each test builds the game scene's menu side through BuildGame, optionally adding its own objects
 * in the extra callback. It then drives buttons and toggles the way the UI would and checks scene
 * objects, static game state and values saved through ES3. BuildGame, Opt and the shared fields
 * must run before any assert, because every test reads the managers and canvases they store.
 * Toggles made by Opt are also reachable by name through opts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The settings screens, the in-game menu, HUD, radar, help, FPS label, screenshot and links.</summary>
public class SettingsMenuTests : TestScene
{
    /// <summary>
    /// The managers and canvases below are filled in by BuildGame and read by every test after it.
    /// </summary>
    SystemManager sys;
    SystemSettingManager settings;
    SaveGameManager save;
    CanvasInfoManager info;
    GameObject player, sousa, systemMenu, gameMenu, statusCanvas;
    Light sun;
    /// <summary>
    /// Settings toggles keyed by the name given to Opt. The indexer assignment in Opt means a
    /// rebuilt scene replaces earlier entries instead of throwing on a duplicate name.
    /// </summary>
    readonly Dictionary<string, Toggle> opts = new Dictionary<string, Toggle>();

    /// <summary>The game scene's menu side as the scene holds it: SystemManager and the canvases its fields name,
    /// the settings screens with their wired toggles, the HUD, status, message and back-to-title canvases, the save manager.</summary>
    void BuildGame(Action extra = null)
    {
        // DisplayDistance is static, so it is reset before each build. Otherwise a distance left
        // by an earlier test would leak in, and the "140m" label and the 140 to 210 step would not
        // hold.
        SystemManager.DisplayDistance = 140f;
        Engine.Build(() =>
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            Set(new GameObject("SoundManager").AddComponent<SoundManager>(), "seClips", new[] { new AudioClip("se_button_enter"), new AudioClip("itemmodesem") });
            Localize localize = new GameObject("Localize").AddComponent<Localize>();
            foreach (string table in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" }) Set(localize, table, new Localize.Word[0]);
            // These two managers are created only if none exists yet. The Title-to-Launch test
            // calls BuildGame from a scene builder after another scene, and a second copy would
            // not be wanted.
            if (Object.FindObjectOfType<SettingManager>() == null) new GameObject("SettingManager").AddComponent<SettingManager>();
            if (Object.FindObjectOfType<LoadGameManager>() == null) new GameObject("LoadGameManager").AddComponent<LoadGameManager>();

            player = new GameObject("Player") { tag = "Player" };
            CharacterStatus cs = player.AddComponent<CharacterStatus>();
            cs.Name = "Sakura";
            cs.Money = 1200;
            player.AddComponent<Opsive.ThirdPersonController.Wrappers.Abilities.PickupItem>();
            sys = new GameObject("SystemManager").AddComponent<SystemManager>();
            // The player is both the controlled character and slot 0 of ChangeCharacter. This lets
            // OnClickCharaChange swap tags between slot 0 and the chosen slot.
            sys.m_Character = player;
            sys.ChangeCharacter[0] = player;
            sys.m_light = sun = new GameObject("Sun").AddComponent<Light>();
            sys.BlobShadow = new GameObject("BlobShadow");
            sys.SousaCanvas = sousa = Scene.UI("SousaCanvas", null, typeof(Canvas));
            sys.CF2_LookJoyStick = Scene.UI("LookJoyStick", sousa);
            sys.CanvasSystemSetting = systemMenu = Scene.UI("CanvasSystemSetting", null, typeof(Canvas));
            sys.CanvasGameSetting = gameMenu = Scene.UI("CanvasGameSetting", null, typeof(Canvas));
            // The CarInsult toggle is handed to CanvasGameSettingManager. The saved-options test
            // shows it is refreshed from the save only when UnlockRedraw runs.
            gameMenu.AddComponent<CanvasGameSettingManager>().CarInsultToggle = Opt(gameMenu, "CarInsult", s => s.ViolentLanguageAtCar(), true);
            Opt(gameMenu, "FPS30", s => s.OnToggleFPS30());
            Opt(gameMenu, "Slow", s => s.OnToggleSlow());
            Opt(gameMenu, "Shadow", s => s.OnToggleShadow());
            Opt(gameMenu, "FPSVisible", s => s.OnToggleFPS_Visible(), true);
            Opt(gameMenu, "AutoDistance", s => s.OnToggleAutoDistance_Visible());
            Opt(gameMenu, "NightFog", s => s.OnToggleNightFog(), true);
            Opt(gameMenu, "CharaAI", s => s.OnTogglePlayCharacterAION());
            Opt(gameMenu, "Hair", s => s.OnToggleHairPhysics(), true);
            Opt(gameMenu, "Trees", s => s.TreeONOFF(), true);

            // Each SystemSettingManager field gets its own UI element under the system canvas. The
            // load-time test checks these fields directly against saved slot values.
            settings = new GameObject("SystemSettingManager").AddComponent<SystemSettingManager>();
            settings.farCliptext = Scene.Text("FarClipText", systemMenu, "");
            settings.CameraSpeedX = Scene.Text("CameraSpeedX", systemMenu, "");
            settings.CameraSpeedY = Scene.Text("CameraSpeedY", systemMenu, "");
            settings.LookJoyStickToggle = Opt(systemMenu, "LookJoyStick", s => s.OnToggleViewJoyStickON());
            settings.FriendlyFireToggle = Opt(systemMenu, "FriendlyFire", s => s.OnToggleFriendlyFireON(), true);
            // The friendly-fire toggle starts hidden. The saved-options test expects it to become
            // active once saved options are applied at start.
            settings.FriendlyFireToggle.gameObject.SetActive(false);
            settings.EventNoticeToggle = Opt(systemMenu, "EventNotice", s => s.OnToggleEventNotice(), true);
            // WeaponColor gets a plain toggle with no ToggleSetting handler, so only load-time
            // code sets it.
            settings.WeaponColorChangeToggle = Scene.Toggle("WeaponColor", systemMenu);
            settings.ZZZToggle = Opt(systemMenu, "ZZZ", s => s.ZZZVisible(), true);
            settings.MemorySave = Opt(systemMenu, "MemorySave", s => s.MemorySave());
            settings.SkipAIToggle = Opt(systemMenu, "SkipAI", s => s.OnToggleSkipAION());
            // The system menu starts closed, so tests open it through ShowSystemSetting or
            // OnClickSystem before checking it.
            systemMenu.SetActive(false);

            GameObject hud = Scene.UI("CanvasInfo", null, typeof(Canvas));
            info = hud.AddComponent<CanvasInfoManager>();
            info.Text_Enemy = Scene.Text("Enemy", hud, "");
            // The dead counter starts as "0". The HUD test expects it to read empty after the
            // first step with the dead image hidden.
            info.Text_Dead = Scene.Text("Dead", hud, "0");
            info.ImageDead = Scene.UI("ImageDead", hud);
            info.FPS = Scene.UI("FPS", hud);
            Set(info, "MessageProcessing", Scene.UI("Processing", hud));
            GameObject messages = Scene.UI("CanvasSystemMassage", null, typeof(Canvas));
            Scene.Text("Message", messages, "");
            messages.AddComponent<CanvasSystemMassageManager>();
            statusCanvas = Scene.UI("CanvasStatus", null, typeof(Canvas));
            StatusManager status = new GameObject("StatusManager").AddComponent<StatusManager>();
            Set(status, "StatusCanvas", statusCanvas);
            Set(status, "NameText", Scene.Text("Name", statusCanvas, ""));
            Set(status, "MoneyText", Scene.Text("Money", statusCanvas, ""));
            // The status canvas starts hidden; OnClickStatus is what shows it with the player's
            // name and money.
            statusCanvas.SetActive(false);
            Scene.UI("CanvasBackToTitle", null, typeof(Canvas)).AddComponent<CanvasBackToTitle>();
            save = new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
            // The extra callback runs last inside the build, so it can use sys, player, info and
            // the other fields already assigned above.
            extra?.Invoke();
        });
    }

    /// <summary>A settings toggle whose change calls its ToggleSetting handler, as the scene wires it.</summary>
    Toggle Opt(GameObject parent, string name, Action<ToggleSetting> handler, bool on = false)
    {
        // Opt sets the starting state with SetIsOnWithoutNotify, so the handler does not fire
        // during the build. Only a later isOn change from a test reaches the ToggleSetting method.
        Toggle t = Scene.Toggle(name, parent);
        t.SetIsOnWithoutNotify(on);
        ToggleSetting s = t.gameObject.AddComponent<ToggleSetting>();
        // The listener ignores the new bool and calls the handler with the ToggleSetting on the
        // same object.
        t.onValueChanged.AddListener(_ => handler(s));
        return opts[name] = t;
    }

    static ButtonSetting Btn(GameObject parent, string label = "")
    {
        return Scene.Button("Button", parent, label).gameObject.AddComponent<ButtonSetting>();
    }

    /// <summary>
    /// The student is placed at (900, 0, 900) with a CharacterAI whose Mesh is a child object. When
    /// seen is null, no IsRendered is attached, which the SkipAI test uses as the untracked case.
    /// </summary>
    static GameObject Student(int sex, bool? seen = null)
    {
        GameObject s = new GameObject("Student");
        s.transform.position = new Vector3(900f, 0f, 900f);
        CharacterStatus cs = s.AddComponent<CharacterStatus>();
        cs.Sex = sex;
        CharacterAI ai = s.AddComponent<CharacterAI>();
        ai.Mesh = new GameObject("Mesh");
        ai.Mesh.transform.SetParent(s.transform);
        if (seen != null)
        {
            cs.m_IsRendered = ai.Mesh.AddComponent<IsRendered>();
            cs.m_IsRendered._isRendered = seen.Value;
        }
        return s;
    }

    /// <summary>The school's StudentManager with its classes' week schedules (empty here) and the people it lists.</summary>
    static StudentManager School(GameObject[] students, GameObject teacher = null, GameObject police = null)
    {
        StudentManager sm = new GameObject("StudentManager").AddComponent<StudentManager>();
        sm.Students1_1 = students;
        // Only class 1_1 holds the given students. The other classes share one empty array, so
        // anything that walks all classes finds nobody else.
        sm.Students1_2 = sm.Students2_1 = sm.Students2_2 = sm.Students3_1 = sm.Students3_2 = new GameObject[0];
        sm.Teacher_Kokugo = teacher;
        sm.Clerks = Enumerable.Range(0, 5).Select(i => new GameObject("Clerk" + i)).ToArray();
        // Polices holds exactly one element, which is null when no police object is given.
        sm.Polices = new[] { police };
        sm.MobOthers = new[] { new GameObject("Passerby") };
        foreach (string set in new[] { "AISet1_1", "AISet1_2", "AISet2_1", "AISet2_2", "AISet3_1", "AISet3_2" })
        {
            // Each class gets seven fresh CharacterAI_Set assets, one per schedule entry the
            // manager expects to find.
            Set(sm, set, Enumerable.Range(0, 7).Select(_ => ScriptableObject.CreateInstance<CharacterAI_Set>()).ToArray());
        }
        return sm;
    }

    [Fact]
    public void DrawDistanceStepsThroughItsLevelsTheSunTurnsAndResolutionAndDebugMeshesFollow()
    {
        // Resolution starts at 1920x1080 so SetResolution(2) can be checked as halving it to
        // 960x540. The last line of the test restores it.
        Screen.SetResolution(1920, 1080, true);
        BuildGame(() =>
        {
            sys.Mesh_Machi = new GameObject("Machi");
            new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
        });
        Engine.Step();
        Text label = settings.farCliptext;
        Assert.Equal("140m", label.text);
        sys.ShowSystemSetting();

        // Draw distance, as the asserts trace it: 140 steps up by 70 to 210 and caps at 280.
        // Stepping near from 280 gives 210. Dropdown index 0 sets 50, near at 50 stays at 50, and
        // far from 50 gives 70.
        ButtonSetting far = Btn(systemMenu);
        far.OnClick_FarAway();
        Assert.Equal(210f, Camera.main.farClipPlane);
        Assert.Equal("210m", label.text);
        // The static DisplayDistance follows the camera's far clip plane and the label, so all
        // three show the same step.
        Assert.Equal(210f, SystemManager.DisplayDistance);
        far.OnClick_FarAway();
        far.OnClick_FarAway();
        Assert.Equal(280f, Camera.main.farClipPlane);
        far.OnClick_FarNear();
        Assert.Equal("210m", label.text);
        far.OnDropdownChanged_CameraFar(0);
        Assert.Equal(50f, Camera.main.farClipPlane);
        far.OnClick_FarNear();
        Assert.Equal(50f, Camera.main.farClipPlane);
        far.OnClick_FarAway();
        Assert.Equal("70m", label.text);

        // ShadowAngle cycles its numeric label, wrapping "8" to "0". Each press turns the sun to
        // the angles asserted below.
        ButtonSetting angle = Btn(systemMenu, "8");
        Set(angle, "m_text", angle.GetComponentInChildren<Text>());
        angle.ShadowAngle();
        Assert.Equal("0", angle.GetComponentInChildren<Text>().text);
        Assert.Equal(340.8, sun.transform.eulerAngles.y, 2);
        angle.ShadowAngle();
        Assert.Equal(20.0, sun.transform.eulerAngles.y, 2);
        Assert.Equal(33.16, sun.transform.eulerAngles.x, 2);

        far.SetResolution(2);
        Assert.Equal(960, Screen.width);
        Assert.Equal(540, Screen.height);
        // TestMeshMachi toggles the town mesh, off on the first call and on again on the second.
        far.TestMeshMachi();
        Assert.False(sys.Mesh_Machi.activeSelf);
        far.TestMeshMachi();
        Assert.True(sys.Mesh_Machi.activeSelf);
        Screen.SetResolution(1920, 1080, true);
    }

    [Fact]
    public void LookSpeedStepsByHundredthsWithinItsLimitsAndIsShownAndKeptForTheSave()
    {
        BuildGame();
        Engine.Step();
        ButtonSetting b = Btn(systemMenu);

        // Two +0.01 steps end at 0.16, so X speed starts at 0.14. A +0.85 step is refused outright
        // rather than clamped, leaving 0.16.
        b.Button_CameraXSpeedSet(0.01f);
        b.Button_CameraXSpeedSet(0.01f);
        Assert.Equal(0.16f, save.CameraSpeedX);
        Assert.Equal("0.16", settings.CameraSpeedX.text);
        b.Button_CameraXSpeedSet(0.85f);
        Assert.Equal(0.16f, save.CameraSpeedX);
        // Ten -0.01 steps end at 0.01, the lower limit, and the label shows it with two decimals.
        for (int i = 0; i < 10; i++) b.Button_CameraYSpeedSet(-0.01f);
        Assert.Equal(0.01f, save.CameraSpeedY);
        Assert.Equal("0.01", settings.CameraSpeedY.text);

        settings.LookJoyStickToggle.isOn = true;
        Assert.True(sys.CF2_LookJoyStick.activeSelf);
        // The toggle is set off without notify, so only Button_CameraSpeedReset can be what hides
        // the look joystick and clears CF2_LookJoyStickON.
        settings.LookJoyStickToggle.SetIsOnWithoutNotify(false);
        b.Button_CameraSpeedReset();
        Assert.False(sys.CF2_LookJoyStick.activeSelf);
        Assert.False(sys.CF2_LookJoyStickON);
    }

    [Fact]
    public void FirstNewGameAsksJoystickOrSlideAndTheGameStartsWithThatChoice()
    {
        string loaded = null;
        // The scene builder records each loaded scene name. "Launch" builds the game side, and
        // "Title" builds the title with its joystick and ad canvases and ad managers.
        SceneManager.SceneBuilder = name =>
        {
            loaded = name;
            if (name == "Launch") BuildGame();
            if (name != "Title") return;
            TitleScene.Build();
            Scene.UI("CanvasJoystick", null, typeof(Canvas)).AddComponent<CanvasJoystickManager>();
            Scene.UI("CanvasPlayVideoAd", null, typeof(Canvas)).AddComponent<CanvasPlayVideoAd>();
            new GameObject("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
            new GameObject("AdsManager").AddComponent<AdsManager>();
        };
        SceneManager.LoadScene("Title");
        Engine.Step();

        ButtonSetting b = new GameObject("ButtonStart").AddComponent<ButtonSetting>();
        // On a first start, index 0 opens both the joystick-or-slide chooser and the video ad
        // canvas.
        b.Button_ShowCanvasVideoAd(0);
        Assert.True(CanvasJoystickManager.Instance.gameObject.activeSelf);
        Assert.True(CanvasPlayVideoAd.Instance.gameObject.activeSelf);
        b.CanvasJoystickJoy();
        Assert.False(CanvasJoystickManager.Instance.gameObject.activeSelf);
        // Starting play loads "LoadGameLaunch" after about a second and stores "Started" as true.
        b.Button_PlayAdsWindowOnStart();
        Engine.StepSeconds(1f);
        Assert.Equal("LoadGameLaunch", loaded);
        Assert.True(ES3.Load<bool>("Started"));

        // In the next game the chosen joystick mode is already applied: the look joystick is shown
        // and its toggle is on.
        SceneManager.LoadScene("Launch");
        Engine.Step();
        Assert.True(sys.CF2_LookJoyStick.activeSelf);
        Assert.True(settings.LookJoyStickToggle.isOn);

        SceneManager.LoadScene("Title");
        Engine.Step();
        // Because "Started" is now saved, the same start button no longer opens the chooser.
        new GameObject("ButtonStart").AddComponent<ButtonSetting>().Button_ShowCanvasVideoAd(0);
        Assert.False(CanvasJoystickManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void GameOptionTogglesChangeTheGameAndKeepTheirValuesForTheSave()
    {
        GameObject tree = null, streetLight = null;
        UnityChan.SpringManager hair = null;
        // Texture limit starts at 0 so the MemorySave step to 1 can be seen.
        QualitySettings.masterTextureLimit = 0;
        BuildGame(() =>
        {
            sys.Trees = new[] { tree = new GameObject("Tree") };
            sys.Lights_Midnight = new[] { streetLight = new GameObject("StreetLight") };
            hair = new GameObject("Hair").AddComponent<UnityChan.SpringManager>();
            hair.transform.SetParent(player.transform);
        });
        // A game time of 80000 with thirty steps lets the night logic run, which turns fog on. The
        // NightFog toggle turns it back off below.
        sys.GameTime = 80000f;
        Engine.Step(30);
        Assert.True(RenderSettings.fog);

        // Each option is switched through isOn so the wired ToggleSetting handler runs. FPS30
        // switches between 30 and 60 target frames, and Slow switches maximumDeltaTime between 0.2
        // and 0.04.
        opts["FPS30"].isOn = true;
        Assert.Equal(30, Application.targetFrameRate);
        opts["FPS30"].isOn = false;
        Assert.Equal(60, Application.targetFrameRate);
        opts["Slow"].isOn = true;
        Assert.Equal(0.2f, Time.maximumDeltaTime);
        opts["Slow"].isOn = false;
        Assert.Equal(0.04f, Time.maximumDeltaTime);
        // Shadows on means hard sun shadows with the blob shadow hidden; off means the reverse.
        opts["Shadow"].isOn = true;
        Assert.Equal(LightShadows.Hard, sun.shadows);
        Assert.False(sys.BlobShadow.activeSelf);
        opts["Shadow"].isOn = false;
        Assert.Equal(LightShadows.None, sun.shadows);
        Assert.True(sys.BlobShadow.activeSelf);
        opts["FPSVisible"].isOn = false;
        Assert.False(info.FPS.activeSelf);
        opts["AutoDistance"].isOn = true;
        Assert.True(sys.AutoDistance);
        // Turning night fog off also hides the midnight street lights.
        opts["NightFog"].isOn = false;
        Assert.False(RenderSettings.fog);
        Assert.False(streetLight.activeSelf);
        opts["CharaAI"].isOn = true;
        Assert.True(sys.ChangeCharaAION);
        opts["Hair"].isOn = false;
        Assert.False(hair.enabled);
        opts["Trees"].isOn = false;
        Assert.False(tree.activeSelf);

        // These four options only store their values in the save manager. Turning ZZZ off also
        // hides the ZZZ toggle itself.
        opts["FriendlyFire"].isOn = false;
        opts["EventNotice"].isOn = false;
        opts["CarInsult"].isOn = false;
        opts["ZZZ"].isOn = false;
        Assert.False(save.FriendlyFire || save.EventNotice || save.CarInsult || save.ZZZVisible);
        Assert.False(settings.ZZZToggle.gameObject.activeSelf);

        // Memory save sets the setting manager flag, writes the "MemorySave" ES3 key and raises
        // masterTextureLimit from 0 to 1.
        opts["MemorySave"].isOn = true;
        Assert.True(SettingManager.Instance.MemorySave);
        Assert.True(ES3.Load<bool>("MemorySave"));
        Assert.Equal(1, QualitySettings.masterTextureLimit);
    }

    [Fact]
    public void SavedOptionsShowOnTheSettingsScreenWhenTheGameStarts()
    {
        // Values are saved under the "_Slot0" keys that the start-up load reads, before the scene
        // is built.
        ES3.Save("DisplayDistance_Slot0", 70f);
        ES3.Save("CF2_LookJoyStickON_Slot0", true);
        ES3.Save("CameraSpeedX_Slot0", 0.3f);
        ES3.Save("CameraSpeedY_Slot0", 0.2f);
        ES3.Save("FriendlyFire_Slot0", false);
        ES3.Save("EventNotice_Slot0", false);
        ES3.Save("WeaponColorChange_Slot0", false);
        ES3.Save("CarInsult_Slot0", false);
        BuildGame();
        Engine.Step();

        Assert.Equal(70f, Camera.main.farClipPlane);
        Assert.Equal("70m", settings.farCliptext.text);
        Assert.True(settings.LookJoyStickToggle.isOn);
        Assert.True(sys.CF2_LookJoyStick.activeSelf);
        Assert.Equal("0.3", settings.CameraSpeedX.text);
        Assert.Equal("0.2", settings.CameraSpeedY.text);
        Assert.False(settings.FriendlyFireToggle.isOn);
        // The friendly-fire toggle, hidden at build, is made visible by the load.
        Assert.True(settings.FriendlyFireToggle.gameObject.activeSelf);
        Assert.False(settings.EventNoticeToggle.isOn);
        Assert.False(save.EventNotice);
        // The weapon-color toggle reads on although its saved value is false.
        Assert.True(settings.WeaponColorChangeToggle.isOn);
        Assert.False(opts["CarInsult"].isOn);

        // Changing the save value alone does not move the toggle; UnlockRedraw copies it in.
        save.CarInsult = true;
        CanvasGameSettingManager.Instance.UnlockRedraw();
        Assert.True(opts["CarInsult"].isOn);
    }

    [Fact]
    public void AutoDistanceShortensTheViewWhileFramesAreSlowAndLengthensItWhileFastWithinBounds()
    {
        BuildGame();
        Engine.Step();
        // At 20 fps, auto distance shortens 140 to 120 within about a second. It keeps shortening
        // down to 50, the lower bound.
        SystemManager.NowFPS = 20;
        opts["AutoDistance"].isOn = true;
        Engine.StepSeconds(1.2f);
        Assert.Equal(120f, SystemManager.DisplayDistance);
        Assert.Equal(120f, Camera.main.farClipPlane);
        Engine.StepSeconds(20f);
        Assert.Equal(50f, Camera.main.farClipPlane);

        // At 60 fps it lengthens up to 280 and stops there.
        SystemManager.NowFPS = 60;
        Engine.StepSeconds(30f);
        Assert.Equal(280f, Camera.main.farClipPlane);
        // With auto distance off, a slow frame rate no longer changes the distance.
        opts["AutoDistance"].isOn = false;
        SystemManager.NowFPS = 20;
        Engine.StepSeconds(2f);
        Assert.Equal(280f, Camera.main.farClipPlane);
    }

    [Fact]
    public void SkipAiHidesOnlyStudentsNoCameraSees()
    {
        GameObject seen = null, unseen = null, untracked = null;
        // Three students are used: one with IsRendered true, one with it false, and one without
        // IsRendered.
        BuildGame(() => School(new[] { seen = Student(0, true), unseen = Student(1, false), untracked = Student(0) }));
        Engine.Step();

        settings.SkipAIToggle.isOn = true;
        Assert.True(save.SkipAI);
        // Only the student whose IsRendered is false has its mesh hidden. A student without
        // IsRendered keeps its mesh.
        Assert.False(unseen.GetComponent<CharacterAI>().Mesh.activeSelf);
        Assert.True(seen.GetComponent<CharacterAI>().Mesh.activeSelf);
        Assert.True(untracked.GetComponent<CharacterAI>().Mesh.activeSelf);
        // Turning SkipAI off clears the saved flag but does not reshow the hidden mesh.
        settings.SkipAIToggle.isOn = false;
        Assert.False(save.SkipAI);
        Assert.False(unseen.GetComponent<CharacterAI>().Mesh.activeSelf);
    }

    [Fact]
    public void PrivacyPolicyAndQuitAreHandedToThePublisherSdk()
    {
        CytarenSdk.StandInReset();
        BuildGame();
        Engine.Step();

        // YInsi shows the SDK's privacy content and hides its banner. Quit asks the SDK to quit
        // and sets Application.isQuitting.
        settings.YInsi();
        Assert.True(CytarenSdk.Instance.PrivacyContentsShown);
        Assert.False(CytarenSdk.Instance.BannerVisible);
        Assert.False(Application.isQuitting);
        settings.Quit();
        Assert.True(CytarenSdk.Instance.QuitRequested);
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void MenuMovesBetweenSettingsAndStatusScreensAndBackToPlayOrTitle()
    {
        BuildGame();
        Engine.Step();
        ButtonSetting menu = Btn(sousa);

        // Opening the system menu hides the controls canvas and pauses with timeScale 0.
        menu.OnClickSystem();
        Assert.True(systemMenu.activeSelf);
        Assert.False(sousa.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A message is shown first so the next step can prove that switching to game settings
        // hides the message canvas.
        CanvasSystemMassageManager.Instance.Show("Saved");
        Btn(systemMenu).OnClickGameSetting();
        Assert.True(gameMenu.activeSelf);
        Assert.False(systemMenu.activeSelf);
        Assert.False(CanvasSystemMassageManager.Instance.gameObject.activeSelf);

        Btn(gameMenu).OnClickStatus();
        Assert.False(gameMenu.activeSelf);
        Assert.True(statusCanvas.activeSelf);
        // The first two texts of the status canvas are the player's name and the money with the
        // yen sign in front.
        Assert.Equal(new[] { "Sakura", "￥1200" }, statusCanvas.GetComponentsInChildren<Text>().Take(2).Select(t => t.text));
        Btn(statusCanvas).CloseThisWindow_AndShowTPC();
        Assert.False(statusCanvas.activeSelf);
        Assert.True(sousa.activeSelf);

        menu.OnClickSystem();
        // The BGM volume is changed while the menu is open, and closing it writes the value to the
        // "VolumeBGM" key and resumes at timeScale 1.
        SoundManager.Instance.volume.bgm = 0.3f;
        Btn(systemMenu).OnClickBack();
        Assert.False(systemMenu.activeSelf);
        Assert.True(sousa.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.3f, ES3.Load<float>("VolumeBGM"));

        string loaded = null;
        // Later scene loads only record the name, so loading the title builds nothing.
        SceneManager.SceneBuilder = name => loaded = name;
        menu.OnClickSystem();
        Btn(systemMenu).ButtonBackToTitleOnSystenSetting();
        Assert.True(CanvasBackToTitle.Instance.gameObject.activeSelf);
        // Going to the title restores timeScale 1 at once and loads "Title" after about a second.
        Btn(CanvasBackToTitle.Instance.gameObject).ButtonTitle();
        Assert.Equal(1f, Time.timeScale);
        Engine.StepSeconds(1.1f);
        Assert.Equal("Title", loaded);
    }

    [Fact]
    public void EachWarpButtonTakesThePlayerToItsPlaceAndResumesPlay()
    {
        BuildGame();
        Engine.Step();
        // Reflection finds the 26 public WarpPoint fields. Each is filled with a distinct
        // transform at (i * 10, i, -i) so every warp lands on a different spot.
        FieldInfo[] points = typeof(SystemManager).GetFields().Where(f => f.Name.StartsWith("WarpPoint")).ToArray();
        Assert.Equal(26, points.Length);
        for (int i = 0; i < points.Length; i++)
        {
            Transform t = new GameObject(points[i].Name).transform;
            t.position = new Vector3(i * 10f, i, -i);
            points[i].SetValue(sys, t);
        }
        ButtonSetting b = Btn(gameMenu);
        foreach (FieldInfo f in points)
        {
            sys.ShowGameSetting();
            // The button method name is "OnClickWarp" plus the field's suffix, so each field has
            // its own matching method.
            typeof(ButtonSetting).GetMethod("OnClickWarp" + f.Name.Substring("WarpPoint".Length)).Invoke(b, null);
            Assert.Equal(((Transform)f.GetValue(sys)).position, player.transform.position);
            Assert.False(gameMenu.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void NextTimeJumpsToTheNextPeriodSchedulesFollowAndThePlayerCanSwitchCharacter()
    {
        GameObject friend = null;
        CharacterAI_Time schedule = null;
        BuildGame(() =>
        {
            sys.ChangeCharacter[1] = friend = new GameObject("Friend") { tag = "Character 1" };
            schedule = new GameObject("Student").AddComponent<CharacterAI_Time>();
        });
        // Two schedule entries are used: Goto from 8:00 to 8:30 and Lesson from 8:30 to 9:30.
        schedule.SetNextMove(new[]
        {
            new CharacterAI_Time.NextMove { Title = "Goto", BeginTimeE = new CharacterAI_Time.Times(8, 0, 0), EndTimeE = new CharacterAI_Time.Times(8, 30, 0) },
            new CharacterAI_Time.NextMove { Title = "Lesson", BeginTimeE = new CharacterAI_Time.Times(8, 30, 0), EndTimeE = new CharacterAI_Time.Times(9, 30, 0) },
        });
        Engine.Step();
        Assert.Equal(0, schedule.NowState);
        ButtonSetting b = Btn(gameMenu);

        // NextTime jumps to the next period start, 8:30, which is 30600 seconds. After a step the
        // schedule is on entry 1.
        b.OnClickNextTime();
        Assert.Equal(30600f, sys.GameTime);
        Engine.Step();
        Assert.Equal(1, schedule.NowState);
        // From 80000 seconds, past the last period, NextTime rolls over to 8:00 (28800 seconds) of
        // day 1, and the schedule returns to entry 0.
        sys.GameTime = 80000f;
        b.OnClickNextTime();
        Assert.Equal(28800f, sys.GameTime);
        Assert.Equal(1, sys.day);
        Engine.Step();
        Assert.Equal(0, schedule.NowState);

        // Switching to slot 1 makes the friend the current character. The "Player" tag and the
        // slot tag trade places.
        b.OnClickCharaChange(1);
        Assert.Same(friend, sys.m_Character);
        Assert.Equal(1, sys.m_CharaNum);
        Assert.Equal("Player", friend.tag);
        Assert.Equal("Character 1", player.tag);
    }

    [Fact]
    public void PopulationButtonsFlipTheirLabelAndHideOrShowEachGroupAndAllOffClearsTheTown()
    {
        GameObject boy = null, girl = null, teacher = null, police = null, enemy = null, car = null, myCar = null, friend = null, yakuza = null;
        BuildGame(() =>
        {
            School(new[] { boy = Student(0), girl = Student(1) }, teacher = new GameObject("Teacher"), police = new GameObject("Police"));
            sys.CharacterEnemy = enemy = new GameObject("Enemy");
            sys.ChangeCharacter[1] = friend = new GameObject("Friend");
            car = new GameObject("Car") { tag = "Car" };
            myCar = new GameObject("MyCar") { tag = "Car" };
            myCar.AddComponent<IsMyCar>();
            YakuzaEventManager gang = new GameObject("YakuzaEventManager").AddComponent<YakuzaEventManager>();
            gang.KumityouObj = new GameObject("Kumityou");
            gang.KumityouObj.transform.SetParent(new GameObject("Jimusyo").transform);
            gang.YakuzaObj = new GameObject("Yakuza");
            gang.YakuzaObj_Rouya = new GameObject[0];
            yakuza = new GameObject("Yakuza 1");
            yakuza.SetActive(false);
            yakuza.AddComponent<CharacterAI>();
            yakuza.AddComponent<Animator>();
            gang.DestroyObj[0] = yakuza;
        });
        Engine.Step();
        sys.ShowGameSetting();

        ButtonSetting boys = Btn(gameMenu, "Boys ON");
        // Each group button flips its own label between ON and OFF and hides or shows only its
        // group. Here only the boy with Sex 0 is hidden.
        boys.OnClick_CharaBoysOFF(0);
        Assert.Equal("Boys OFF", boys.GetComponentInChildren<Text>().text);
        Assert.False(boy.activeSelf);
        Assert.True(girl.activeSelf);
        boys.OnClick_CharaBoysOFF(0);
        Assert.Equal("Boys ON", boys.GetComponentInChildren<Text>().text);
        Assert.True(boy.activeSelf);
        Btn(gameMenu, "Girls ON").OnClick_CharaGirlsOFF(0);
        Btn(gameMenu, "Teacher ON").OnClick_CharaTeacherOFF(0);
        Btn(gameMenu, "Police ON").OnClick_CharaPoliceOFF(0);
        Btn(gameMenu, "Enemy ON").CharaEnemyOFF();
        Assert.False(girl.activeSelf || teacher.activeSelf || police.activeSelf || enemy.activeSelf);

        ButtonSetting cars = Btn(gameMenu, "Car ON");
        // Cars OFF hides objects tagged "Car" except those with IsMyCar, and clears CarON;
        // pressing again restores both.
        cars.OnClick_CarOFF(0);
        Assert.False(car.activeSelf);
        Assert.True(myCar.activeSelf);
        Assert.False(settings.CarON);
        cars.OnClick_CarOFF(0);
        Assert.True(car.activeSelf);
        Assert.True(settings.CarON);

        // Boys are turned off and on again first, so the all-off check starts with the boy active.
        boys.OnClick_CharaBoysOFF(0);
        boys.OnClick_CharaBoysOFF(0);
        // All-off hides students, the friend character and passers-by but keeps the player. It
        // also sets the yakuza's loopWait to 5000 and disables its Animator.
        Btn(gameMenu).OnClick_CharaOFF(0);
        Assert.False(boy.activeSelf || friend.activeSelf || StudentManager.Instance.MobOthers[0].activeSelf);
        Assert.True(player.activeSelf);
        Assert.Equal(5000f, yakuza.GetComponent<CharacterAI>().loopWait);
        Assert.False(yakuza.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void RadarShowsPlayerEnemiesAndLoversFromAboveKeepsFogOffAndClosingResumesPlay()
    {
        MapCamera map = null;
        GameObject mapCanvas = null, green = null;
        Transform marks = null;
        BuildGame(() =>
        {
            map = new GameObject("MapCamera").AddComponent<MapCamera>();
            map.gameObject.AddComponent<Camera>();
            mapCanvas = Scene.UI("MapCanvas", null, typeof(Canvas));
            marks = Scene.UI("Marks", mapCanvas).transform;
            Set(map, "MarkEnemy", Engine.CreatePrefab("MarkEnemy"));
            Set(map, "MarkHeart", Engine.CreatePrefab("MarkHeart"));
            Set(map, "MarkGreen", green = new GameObject("MarkGreen"));
            Set(map, "MarkParent", marks);
            Set(map, "MapCanvas", mapCanvas);
        });
        player.transform.position = new Vector3(10f, 0f, 20f);
        GameObject enemy = new GameObject("Enemy"), lover = new GameObject("Lover");
        enemy.transform.position = new Vector3(30f, 0f, 0f);
        lover.transform.position = new Vector3(-5f, 0f, 5f);
        sys.BattleObj[0].List.Add(enemy);
        sys.LoverObj[0].List.Add(lover);
        // A game time of 80000 with thirty steps turns the night fog on, so the radar's fog
        // handling can be seen.
        sys.GameTime = 80000f;
        Engine.Step(30);
        Assert.True(RenderSettings.fog);
        Assert.False(map.gameObject.activeSelf);

        sys.ShowMap();
        Assert.True(map.gameObject.activeSelf && mapCanvas.activeSelf);
        Assert.False(sousa.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The radar camera sits 100 above the player. The green player mark is at 90, and each
        // enemy and lover mark keeps its x and z at height 50.
        Assert.Equal(new Vector3(10f, 100f, 20f), map.transform.position);
        Assert.Equal(new Vector3(10f, 90f, 20f), green.transform.position);
        Assert.Equal(new[] { new Vector3(30f, 50f, 0f), new Vector3(-5f, 50f, 5f) }, marks.Cast<Transform>().Select(t => t.position));
        // While the radar is open the fog goes off within a second, and closing the radar turns it
        // back on.
        Engine.StepSeconds(1f);
        Assert.False(RenderSettings.fog);

        Btn(mapCanvas).ButtonCloseRadar();
        Assert.False(map.gameObject.activeSelf || mapCanvas.activeSelf);
        Assert.True(sousa.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(RenderSettings.fog);

        // Reopening with no enemies rebuilds the marks, leaving only the lover's heart.
        sys.BattleObj[0].List.Clear();
        sys.ShowMap();
        Engine.Step();
        Assert.Equal(new[] { "MarkHeart(Clone)" }, marks.Cast<Transform>().Select(t => t.name));
    }

    [Fact]
    public void HelpPausesAndItsPagesWrapAroundBothWays()
    {
        CanvasHelpManager help = null;
        GameObject[] pages = null;
        Text page = null, max = null;
        BuildGame(() =>
        {
            GameObject canvas = Scene.UI("CanvasHelp", null, typeof(Canvas));
            // Three pages, all hidden, so ButtonHelp must be what shows the current page.
            pages = Enumerable.Range(1, 3).Select(i => Scene.UI("Page" + i, canvas)).ToArray();
            foreach (GameObject p in pages) p.SetActive(false);
            help = canvas.AddComponent<CanvasHelpManager>();
            Set(help, "Pages", pages);
            Set(help, "PageText", page = Scene.Text("Page", canvas, ""));
            Set(help, "PageMax", max = Scene.Text("PageMax", canvas, ""));
        });
        Engine.Step();
        Assert.False(help.gameObject.activeSelf);

        Btn(gameMenu).ButtonHelp();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(help.gameObject.activeSelf);
        Assert.False(sousa.activeSelf);
        Assert.True(pages[0].activeSelf);
        Assert.Equal("1", page.text);
        Assert.Equal("/ 3", max.text);
        ButtonSetting inHelp = Btn(help.gameObject);
        // Previous from page 1 wraps to page 3. Next from 3 wraps to 1, and next again gives 2.
        inHelp.Help_PrevPage();
        Assert.Equal("3", page.text);
        Assert.True(pages[2].activeSelf);
        Assert.False(pages[0].activeSelf);
        inHelp.Help_NextPage();
        inHelp.Help_NextPage();
        Assert.Equal("2", page.text);
        Assert.Equal(new[] { false, true, false }, pages.Select(p => p.activeSelf));
        inHelp.CloseThisWindow();
        Assert.False(help.gameObject.activeSelf);
        // Closing and reopening keeps the page reached before, here 2.
        Btn(gameMenu).ButtonHelp();
        Assert.Equal("2", page.text);
    }

    [Fact]
    public void HudCountsEnemiesAndShowsProcessingTimedMessagesAndLongSpeech()
    {
        CanvasSerihuLongManager speech = null;
        BuildGame(() =>
        {
            GameObject canvas = Scene.UI("CanvasSerihuLong", null, typeof(Canvas));
            speech = canvas.AddComponent<CanvasSerihuLongManager>();
            speech.Sname = Scene.Text("Name", canvas, "");
            speech.Schat = Scene.Text("Chat", canvas, "");
        });
        Engine.Step();
        Assert.Equal("", info.Text_Dead.text);
        Assert.False(info.ImageDead.activeSelf);

        GameObject enemy = new GameObject("Enemy");
        // BattleCntAdd with true adds the enemy to the count and with false removes it, and the
        // HUD text follows.
        sys.BattleCntAdd(enemy, true);
        Assert.Equal("1", info.Text_Enemy.text);
        sys.BattleCntAdd(enemy, false);
        Assert.Equal("0", info.Text_Enemy.text);

        GameObject processing = (GameObject)Get(info, "MessageProcessing");
        info.MessageProcessingShow(true);
        Assert.True(processing.activeSelf);
        Engine.StepSeconds(0.5f);
        // Showing processing again at 0.5 seconds keeps it on past the 1-second mark. It is off by
        // 3 seconds.
        info.MessageProcessingShow(true);
        Engine.StepSeconds(0.5f);
        Assert.True(processing.activeSelf);
        Engine.StepSeconds(2f);
        Assert.False(processing.activeSelf);

        // With timeScale 0, the 2-second message is still visible at 1.5 seconds and gone by 2.5,
        // so its timer runs while the game is paused.
        Time.timeScale = 0f;
        CanvasSystemMassageManager.Instance.Show("Saving", 2f);
        Assert.Equal("Saving", CanvasSystemMassageManager.Instance.textMes.text);
        Engine.StepSeconds(1.5f);
        Assert.True(CanvasSystemMassageManager.Instance.gameObject.activeSelf);
        Engine.StepSeconds(1f);
        Assert.False(CanvasSystemMassageManager.Instance.gameObject.activeSelf);

        speech.Show("Bijuu Mike", "You found me!");
        Assert.True(speech.gameObject.activeSelf);
        Assert.Equal("Bijuu Mike: You found me!", speech.Sname.text + ": " + speech.Schat.text);
    }

    [Fact]
    public void FpsLabelShowsTheFrameRateAndCanBeHidden()
    {
        UniFPSCounter fps = null;
        Text label = null;
        BuildGame(() =>
        {
            // The FPS label is placed under the HUD's FPS object and given to the counter as its
            // text.
            label = Scene.Text("FPSText", info.FPS, "");
            Set(fps = info.FPS.AddComponent<UniFPSCounter>(), "m_text", label);
        });
        SystemManager.NowFPS = 0;
        // With this fixed step, one second of stepping makes the counter show " 50", with a
        // leading space, and write 50 to NowFPS.
        Time.fixedDeltaTime = 0.04f;
        Engine.StepSeconds(1f);
        Assert.Equal(" 50", label.text);
        Assert.Equal(50.0, SystemManager.NowFPS);

        opts["FPSVisible"].isOn = false;
        Assert.False(info.FPS.activeSelf);
        opts["FPSVisible"].isOn = true;
        // With the counter switched off, the label is disabled and NowFPS keeps its last value.
        fps.ON = false;
        Engine.StepSeconds(1f);
        Assert.False(label.enabled);
        Assert.Equal(50.0, SystemManager.NowFPS);
    }

    [Fact]
    public void ScreenshotIsSavedForSharingAndTheControlsComeBack()
    {
        SocialConnector.ScreenShotShare shot = null;
        BuildGame(() => shot = new GameObject("ScreenShotShare").AddComponent<SocialConnector.ScreenShotShare>());
        Engine.Step();
        // The controls are hidden before the shot. After two frames image.png exists in
        // persistentDataPath and the controls are shown again.
        sys.SousaCanvasActive(false);

        shot.StartScreenShot();
        Engine.Step(2);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "image.png")));
        Assert.True(sousa.activeSelf);
    }

    [Fact]
    public void LinksOpenTheGivenPageTheStoreReviewAndTheBugReportForm()
    {
        BuildGame();
        Engine.Step();
        ButtonSetting b = Btn(systemMenu);

        b.ButtonOpenURL("https://example.com/news");
        Assert.Equal("https://example.com/news", Application.lastOpenedURL);
        // Review opens the app's store page, a fixed prefix followed by a non-empty id.
        b.ButtonReview();
        string store = "https://play.google.com/store/apps/details?id=";
        Assert.StartsWith(store, Application.lastOpenedURL);
        Assert.True(Application.lastOpenedURL.Length > store.Length);
        string form = "https://forms.example.com/bug?app=";
        // The bug form URL gets the app identifier, the version and "free=free" appended.
        b.ButtonOpenURLBugReport(form);
        Assert.Equal(form + Application.identifier + "&ver=" + Application.version + "&free=free", Application.lastOpenedURL);
        // With the language set to English, "&lang=eng" is added at the end.
        Localize.Instance.CurrentLanguage = "English";
        b.ButtonOpenURLBugReport(form);
        Assert.Equal(form + Application.identifier + "&ver=" + Application.version + "&free=free&lang=eng", Application.lastOpenedURL);
    }
}
