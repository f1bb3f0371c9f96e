/*
 * Tests the ad flow (rewarded videos, banners, native ads, unlocks bought by watching) and a set
 * of scene props and shared services. Each test builds a small scene from named GameObjects and
 * then drives it frame by frame with Engine.Step or by time with Engine.StepSeconds. Static
 * helpers layer the scenes: AdsPart adds the camera, sound, setting, loading and ad managers.
 * BuildGame adds the game's characters, vehicle, settings and canvases on top of that, and
 * LoadGame routes a load of Launch to BuildGame. Objects are found again by name through Find, and
 * fields and messages are reached by name through the inherited Set, Get and Send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Ads and rewarded unlocks, and props and shared services.</summary>
public class AdsAndPropsTests : TestScene
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this SochoSdk.StandInReset call runs before
    /// every test.
    /// </summary>
    public AdsAndPropsTests()
    {
        SochoSdk.StandInReset();
    }

    /// <summary>
    /// Matches on the GameObject's name among all live components of T. First throws
    /// InvalidOperationException when nothing matches, which fails the test. When several objects
    /// share a name, whichever comes first in FindObjectsOfType's result wins.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    /// <summary>
    /// Parents with worldPositionStays false, so the child keeps its own local position under the
    /// parent rather than its world one. A null parent leaves the object at the root. Components
    /// are added in the order given.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The button is looked up again later by this name through Find.
    /// </summary>
    static ButtonSetting Btn(string name, GameObject parent)
    {
        return Obj(name, parent, typeof(ButtonSetting)).GetComponent<ButtonSetting>();
    }

    // The sound and the rewarded-video objects every scene with ads holds.
    static AdfurikunMovieRewardUtility AdsPart()
    {
        // Tagged MainCamera so that code looking for the main camera finds one.
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        SoundManager sound = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.m_AudioMixer = new AudioMixer("MainMixer");
        // The clip array is written by field name; hit1 is the clip the hard-hit test expects to
        // hear playing.
        Set(sound, "seClips", new[] { new AudioClip("se_button_enter"), new AudioClip("itemmodesem"), new AudioClip("hit1") });
        Obj("SettingManager", null, typeof(SettingManager));
        Obj("LoadGameManager", null, typeof(LoadGameManager));
        Obj("AdsManager", null, typeof(AdsManager));
        // Created last and returned, though most tests find it again by name instead.
        return Obj("AdfurikunMovieRewardUtility", null, typeof(AdfurikunMovieRewardUtility)).GetComponent<AdfurikunMovieRewardUtility>();
    }

    // The game scene's part for the settings, the unlock panel and the death canvas.
    static void BuildGame()
    {
        AdsPart();
        SystemManager sys = Obj("SystemManager", null, typeof(SystemManager)).GetComponent<SystemManager>();
        string[] names = { "Boy", "Girl", "Child", "Adult", "Cat" };
        // Five characters, each with a Rigidbody, in this order. Index 0 (Boy) is the tagged
        // player and the starting m_Character, so the unlock test's index 1 is Girl, 2 is Child
        // and 4 is Cat.
        sys.ChangeCharacter = names.Select(n => Obj(n, null, typeof(Rigidbody))).ToArray();
        sys.ChangeCharacter[0].tag = "Player";
        // Only the player gets the respawner; the respawn-by-video test expects this object back
        // at its start position.
        sys.ChangeCharacter[0].AddComponent<Opsive.ThirdPersonController.Wrappers.CharacterRespawner>();
        sys.m_Character = sys.ChangeCharacter[0];
        sys.SousaCanvas = Obj("SousaCanvas", null, typeof(Canvas));
        // The car carries both controller and damage components; the respawn test damages it
        // through VehicleDamage and expects it repaired.
        sys.m_Vehicle = Obj("MyCar", null, typeof(EVP.VehicleController), typeof(EVP.VehicleDamage)).GetComponent<EVP.VehicleController>();
        Obj("SaveGameManager", null, typeof(SaveGameManager));

        SystemSettingManager ss = Obj("SystemSettingManager", null, typeof(SystemSettingManager)).GetComponent<SystemSettingManager>();
        ss.farCliptext = Obj("FarClipText", null, typeof(Text)).GetComponent<Text>();
        ss.LookJoyStickToggle = Obj("LookJoy", null, typeof(Toggle)).GetComponent<Toggle>();
        ss.FriendlyFireToggle = Obj("FriendlyFire", null, typeof(Toggle)).GetComponent<Toggle>();
        ss.EventNoticeToggle = Obj("EventNotice", null, typeof(Toggle)).GetComponent<Toggle>();
        ss.WeaponColorChangeToggle = Obj("WeaponColor", null, typeof(Toggle)).GetComponent<Toggle>();
        ss.ZZZToggle = Obj("ZZZ", null, typeof(Toggle)).GetComponent<Toggle>();

        GameObject setting = Obj("CanvasGameSetting", null, typeof(Canvas));
        sys.CanvasGameSetting = setting;
        CanvasGameSettingManager gs = setting.AddComponent<CanvasGameSettingManager>();
        // Both character buttons carry a ButtonAdsPlay with a PlayMark child. The unlock test
        // reads that child through GetChild(0) to see whether the ad mark still shows.
        gs.AdsMark_Child = Mark("ButtonChild", setting);
        gs.AdsMark_Cat = Mark("ButtonCat", setting);
        gs.CarInsultToggle = Obj("CarInsult", setting, typeof(Toggle)).GetComponent<Toggle>();

        GameObject unlock = Obj("CanvasAdsUnlock", null, typeof(Canvas));
        // Set true so the unlock panel starts hidden; the unlock test expects it inactive until a
        // locked character is picked.
        Set(unlock.AddComponent<CanvasAdsUnlockManager>(), "UnActiveOnStart", true);
        Btn("ButtonWatch", unlock);

        // The death canvas is found by the name CanvasPlayAds and holds the respawn and
        // back-to-title buttons.
        GameObject dead = Obj("CanvasPlayAds", null, typeof(Canvas));
        Btn("ButtonRespawn", dead);
        Btn("ButtonBackToTitle", dead);
    }

    static ButtonAdsPlay Mark(string name, GameObject parent)
    {
        ButtonAdsPlay b = Obj(name, parent, typeof(ButtonAdsPlay), typeof(ButtonSetting)).GetComponent<ButtonAdsPlay>();
        // The mark is made as the button's first child, which is what GetChild(0) returns in the
        // unlock test.
        Set(b, "PlayMark", Obj("PlayMark", b.gameObject));
        return b;
    }

    static void LoadGame()
    {
        // SceneBuilder receives the loaded scene's name, and only Launch builds the game. Two
        // frames are stepped before the test acts, so calling LoadGame again rebuilds the scene
        // the same way.
        SceneManager.SceneBuilder = n => { if (n == "Launch") BuildGame(); };
        SceneManager.LoadScene("Launch");
        Engine.Step(2);
    }

    // ---- 13.1 ----

    [Fact]
    public void RewardedVideoPausesTimeAndMutesSoundUntilItIsClosed()
    {
        Engine.Build(() => AdsPart());
        AdfurikunMovieRewardUtility util = Find<AdfurikunMovieRewardUtility>("AdfurikunMovieRewardUtility");
        AudioMixer mixer = SoundManager.Instance.m_AudioMixer;
        Engine.Step(2);
        Assert.True(util.initialized);

        // Before StandInPrepare the video is not ready, so this call is expected to start nothing.
        AdsManager.Instance.PlayMovieReward(1f);
        Assert.False(util.isPlaying);

        util.StandInPrepare();
        // Portrait is set before playing so the test can see the orientation switch back to
        // LandscapeLeft only after the video closes, within the following 1.1 seconds and not at
        // once.
        Screen.orientation = ScreenOrientation.Portrait;
        AdsManager.Instance.PlayMovieReward(1f);
        // While the video plays, time scale is expected to be 0, and one frame later the mixer's
        // BGMVolume should read -80.
        Assert.True(util.isPlaying);
        Assert.Equal(0f, Time.timeScale);
        Engine.Step();
        Assert.True(mixer.GetFloat("BGMVolume", out float bgm) && bgm == -80f);

        // Finishing restores time scale to 1, the value passed to PlayMovieReward. The next frame
        // lifts BGMVolume above -80.
        util.StandInFinishVideo();
        Assert.Equal(1f, Time.timeScale);
        Engine.Step();
        Assert.True(mixer.GetFloat("BGMVolume", out bgm) && bgm > -80f);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Engine.StepSeconds(1.1f);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void VideoWithoutARestoreScaleLeavesTimeAloneAndAFailureUnmutes()
    {
        Engine.Build(() => AdsPart());
        AdfurikunMovieRewardUtility util = Find<AdfurikunMovieRewardUtility>("AdfurikunMovieRewardUtility");
        Engine.Step(2);
        // Time scale is set to 0.5 first, so the checks can tell "left alone" apart from a pause
        // to 0 or a reset to 1.
        Time.timeScale = 0.5f;
        util.StandInPrepare();

        // A restore scale of -1 is expected to leave time untouched both when the video starts and
        // when it fails. Sound is muted at the start and unmuted on the failure.
        AdsManager.Instance.PlayMovieReward(-1f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(SoundManager.Instance.volume.mute);
        util.StandInFailVideo();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(SoundManager.Instance.volume.mute);
    }

    // ---- 13.2 ----

    [Fact]
    public void BannerShowsOnlyWhileTheMakerIsOnAndNativeAdsReloadAfterClosing()
    {
        Engine.Build(() =>
        {
            AdsPart();
            Obj("AdmobManager", null, typeof(AdmobManager));
            Obj("LoadBanner", null, typeof(LoadBanner));
        });
        Engine.Step();
        // Get reads the manager's bannerView field. After one frame the banner should be loaded
        // but hidden, and the big native ad loaded.
        BannerView banner = (BannerView)Get(AdmobManager.Instance, "bannerView");
        Assert.True(banner.isLoaded);
        Assert.False(banner.isShowing);
        Assert.True(SochoSdk.Instance.BigNativeLoaded);

        LoadBanner big = Find<LoadBanner>("LoadBanner");
        SochoSdk.Instance.ShowBigNativeBottom();
        // Closing the big banner hides it but keeps it loaded. ShowChaping then counts exactly one
        // interstitial.
        big.CloseBigBanner();
        Assert.False(SochoSdk.Instance.BigNativeVisible);
        Assert.True(SochoSdk.Instance.BigNativeLoaded);
        big.ShowChaping();
        Assert.Equal(1, SochoSdk.Instance.InterstitialShownCount);

        CharaMakeManager maker = null;
        // Building the character maker scene shows the banner before any Step, and disabling the
        // maker hides it again.
        Engine.Build(() =>
        {
            Obj("CharaMakeCanvasManager", null, typeof(CharaMakeCanvasManager));
            maker = Obj("CharaMakeManager", null, typeof(CharaMakeManager)).GetComponent<CharaMakeManager>();
        });
        Assert.True(banner.isShowing);
        maker.enabled = false;
        Assert.False(banner.isShowing);

        banner.Show();
        // After Show, one StandInCloseAd still leaves the banner showing and a second hides it, so
        // a single close is not enough.
        banner.StandInCloseAd();
        Assert.True(banner.isShowing);
        banner.StandInCloseAd();
        Assert.False(banner.isShowing);

        // Loading Title builds a second AdmobManager. After a frame only one is expected to
        // remain, and its bannerView is expected to be the very object read earlier.
        SceneManager.SceneBuilder = n => Obj("AdmobManager", null, typeof(AdmobManager));
        SceneManager.LoadScene("Title");
        Engine.Step();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdmobManager>());
        Assert.Same(banner, Get(AdmobManager.Instance, "bannerView"));
    }

    [Fact]
    public void StatusScreenHidesTheBanner()
    {
        LoadGame();
        Engine.Build(() =>
        {
            Obj("AdmobManager", null, typeof(AdmobManager));
            Obj("StatusManager", null, typeof(StatusManager));
            Obj("CanvasSystemMassage", null, typeof(CanvasSystemMassageManager));
        });
        Engine.Step();
        BannerView banner = (BannerView)Get(AdmobManager.Instance, "bannerView");
        // The banner is shown and the settings canvas opened first, so the status click has both
        // to hide.
        AdmobManager.Instance.AdmobBannerShow();
        SystemManager.Instance.ShowGameSetting();

        Find<ButtonSetting>("ButtonChild").OnClickStatus();
        Assert.False(banner.isShowing);
        Assert.False(SystemManager.Instance.CanvasGameSetting.activeSelf);
    }

    // ---- 13.3 ----

    [Fact]
    public void LockedCharacterUnlocksOnlyAfterTheVideoIsWatchedAndStaysUnlocked()
    {
        LoadGame();
        SystemManager sys = SystemManager.Instance;
        sys.ShowGameSetting();
        ButtonSetting child = Find<ButtonSetting>("ButtonChild");
        GameObject panel = CanvasAdsUnlockManager.Instance.gameObject;

        // Index 1 (Girl) is free: the character switches at once and the unlock panel stays
        // closed.
        child.ButtonShowUnlockCharaChange(1);
        Assert.Equal("Girl", sys.m_Character.name);
        Assert.False(panel.activeSelf);

        // Index 2 (Child) is locked: the panel opens with type CharaChange and the character stays
        // Girl.
        child.ButtonShowUnlockCharaChange(2);
        Assert.True(panel.activeSelf);
        Assert.Equal(CanvasAdsUnlockManager.Type.CharaChange, CanvasAdsUnlockManager.Instance.Unlocktype);
        Assert.Equal("Girl", sys.m_Character.name);

        // Pressing watch and stepping five frames unlocks nothing. The flag stays false and both
        // the panel and Child's ad mark stay up until the video completes.
        Find<ButtonSetting>("ButtonWatch").ButtonPlayMovieAndUnLock();
        Engine.Step(5);
        Assert.False(SaveGameManager.Instance.Unlock_Chara[2]);
        Assert.True(panel.activeSelf);
        GameObject childMark = CanvasGameSettingManager.Instance.AdsMark_Child.transform.GetChild(0).gameObject;
        Assert.True(childMark.activeSelf);

        // Completing the video is what unlocks. Slot 2 is set, the panel closes, and only Child's
        // mark hides while Cat's stays. Picking index 2 now switches to Child.
        SochoSdk.StandInCompleteVideo();
        Assert.True(SaveGameManager.Instance.Unlock_Chara[2]);
        Assert.False(panel.activeSelf);
        Assert.False(childMark.activeSelf);
        Assert.True(CanvasGameSettingManager.Instance.AdsMark_Cat.transform.GetChild(0).gameObject.activeSelf);
        child.ButtonShowUnlockCharaChange(2);
        Assert.Equal("Child", sys.m_Character.name);

        // Reloading rebuilds the scene. Slot 2 is expected to stay unlocked and slot 4 (Cat)
        // locked, with the marks matching, and with no key named Unlock_Chara_Slot1.
        LoadGame();
        Assert.True(SaveGameManager.Instance.Unlock_Chara[2]);
        Assert.False(SaveGameManager.Instance.Unlock_Chara[4]);
        SystemManager.Instance.ShowGameSetting();
        Assert.False(CanvasGameSettingManager.Instance.AdsMark_Child.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(CanvasGameSettingManager.Instance.AdsMark_Cat.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(ES3.KeyExists("Unlock_Chara_Slot1"));
    }

    // ---- 13.5 ----

    [Fact]
    public void FirstNewGameShowsThePromptAndControlChoiceAndStartsWithoutWaitingForTheVideo()
    {
        ButtonSetting start = PromptScene("ButtonStart");
        // The returned list collects the names of scenes loaded from here on and is compared at
        // the end.
        List<string> loaded = GameSceneHelper.FollowScenesFromTitle();
        AdfurikunMovieRewardUtility util = Find<AdfurikunMovieRewardUtility>("AdfurikunMovieRewardUtility");
        util.StandInPrepare();

        // With no Started key, the prompt is expected to open both the video canvas and the
        // joystick choice and to show the big native ad.
        start.Button_ShowCanvasVideoAd(0);
        Assert.True(CanvasPlayVideoAd.Instance.gameObject.activeSelf);
        Assert.True(CanvasJoystickManager.Instance.gameObject.activeSelf);
        Assert.True(SochoSdk.Instance.BigNativeVisible);
        // Choosing the joystick sets JoystickON and closes the choice.
        start.CanvasJoystickJoy();
        Assert.True(SettingManager.Instance.JoystickON);
        Assert.False(CanvasJoystickManager.Instance.gameObject.activeSelf);

        // Playing starts the video, saves Started as true and sets JoystickSetFlag. Three seconds
        // later LoadGameLaunch and then Launch have loaded, although the video never finished.
        // LoadFlag stays false for a new game.
        start.Button_PlayAdsWindowOnStart();
        Assert.True(util.isPlaying);
        Assert.True(ES3.Load<bool>("Started"));
        Assert.True(SettingManager.Instance.JoystickSetFlag);
        Engine.StepSeconds(3f);
        Assert.Equal(new[] { "LoadGameLaunch", "Launch" }, loaded);
        Assert.False(LoadGameManager.Instance.LoadFlag);
    }

    [Fact]
    public void LaterPromptsSkipTheControlChoiceAndLoadFromTheTitle()
    {
        // A saved Started key is what makes this a later prompt, so the joystick choice is
        // expected to stay closed.
        ES3.Save("Started", true);
        ButtonSetting load = PromptScene("ButtonLoad");
        List<string> loaded = GameSceneHelper.FollowScenesFromTitle();

        load.Button_ShowCanvasVideoAd(0);
        Assert.False(CanvasJoystickManager.Instance.gameObject.activeSelf);
        // After argument 1, playing the window leaves JoystickSetFlag false and sets LoadFlag with
        // LoadSlot 0. The same two scenes then load within three seconds.
        load.Button_ShowCanvasVideoAd(1);
        load.Button_PlayAdsWindowOnStart();
        Assert.False(SettingManager.Instance.JoystickSetFlag);
        Assert.True(LoadGameManager.Instance.LoadFlag);
        Assert.Equal(0, LoadGameManager.Instance.LoadSlot);
        Engine.StepSeconds(3f);
        Assert.Equal(new[] { "LoadGameLaunch", "Launch" }, loaded);
    }

    // The title's video prompt with its canvases and one button.
    static ButtonSetting PromptScene(string button)
    {
        // The canvases are reached through their Instance properties. Only the button is found by
        // name, after one Step.
        Engine.Build(() =>
        {
            AdsPart();
            Obj("FadeManager", null, typeof(FadeManager));
            Obj("CanvasPlayVideoAd", null, typeof(Canvas), typeof(CanvasPlayVideoAd));
            Obj("CanvasJoystick", null, typeof(Canvas), typeof(CanvasJoystickManager));
            Btn(button, null);
        });
        Engine.Step();
        return Find<ButtonSetting>(button);
    }

    // ---- 13.6 ----

    [Fact]
    public void RespawnByVideoWaitsForTheVideoThenRespawnsRestoresControlsAndRepairsTheCar()
    {
        LoadGame();
        SystemManager sys = SystemManager.Instance;
        GameObject player = sys.m_Character;
        // The start position is kept before the player is moved to (50, 0, 20), deactivated and
        // stripped of its controls canvas, so the respawn has each of these to undo.
        Vector3 start = player.transform.position;
        player.transform.position = new Vector3(50f, 0f, 20f);
        player.SetActive(false);
        sys.SousaCanvasActive(false);
        EVP.VehicleDamage car = sys.m_Vehicle.GetComponent<EVP.VehicleDamage>();
        // A collision carrying (10, 0, 0) is sent to VehicleDamage so the car starts out damaged.
        Send(car, "OnCollisionEnter", new Collision(null, new Vector3(10f, 0f, 0f)));
        Assert.True(car.isDamaged);
        GameObject deadCanvas = Find<Canvas>("CanvasPlayAds").gameObject;

        // Five frames after the press nothing has changed. Only completing the video reactivates
        // the player at the kept start, shows the controls, repairs the car and closes the death
        // canvas.
        Find<ButtonSetting>("ButtonRespawn").ButtonPlayMovieAndRespawn();
        Engine.Step(5);
        Assert.False(player.activeSelf);
        Assert.True(deadCanvas.activeSelf);

        SochoSdk.StandInCompleteVideo();
        Assert.True(player.activeSelf);
        Assert.Equal(start, player.transform.position);
        Assert.True(sys.SousaCanvas.activeSelf);
        Assert.False(car.isDamaged);
        Assert.False(deadCanvas.activeSelf);
    }

    [Fact]
    public void DeathCanvasTitleButtonGoesBackToTheTitle()
    {
        LoadGame();
        string loaded = null;
        // Replaces the game builder: the next load only records its scene name.
        SceneManager.SceneBuilder = n => loaded = n;
        // Time is paused first so the click's reset to 1 is visible; Title is then expected loaded
        // after 1.5 seconds.
        Time.timeScale = 0f;
        GameObject deadCanvas = Find<Canvas>("CanvasPlayAds").gameObject;

        Find<ButtonSetting>("ButtonBackToTitle").ButtonBackToTitleOnCanvasPlayAds();
        Assert.False(deadCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Engine.StepSeconds(1.5f);
        Assert.Equal("Title", loaded);
    }

    // ---- 13.7 ----

    [Fact]
    public void GiftIsClaimableOnlyOnALaterDayAndUnlocksItemsAtTheNextMakerStart()
    {
        GameObject btn = null, panel = null;
        Engine.Build(() =>
        {
            btn = Obj("GiftBtn", null, typeof(GiftBtn));
            panel = Obj("GiftPanel", null, typeof(Nextdayreward));
            btn.GetComponent<GiftBtn>().GiftPanel = panel;
            panel.GetComponent<Nextdayreward>().giftBtn = btn;
            // The panel starts inactive. One Step is expected to open it, keep the button active
            // and store today's DayOfYear under Firstday8784.
            panel.SetActive(false);
        });
        Engine.Step();
        Assert.True(panel.activeSelf);
        Assert.True(btn.activeSelf);
        Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("Firstday8784"));

        // A claim on the same day gives nothing: PermitGiveReward stays 0 and the panel stays
        // open.
        panel.GetComponent<Nextdayreward>().GetRewardBtn();
        Assert.Equal(0, PlayerPrefs.GetInt("PermitGiveReward", 0));
        Assert.True(panel.activeSelf);

        // Stores the previous day so the claim counts as a later day; on day 1 it stores 2 instead
        // of 0. For example, today 150 stores 149, and today 1 stores 2.
        PlayerPrefs.SetInt("Firstday8784", DateTime.Now.DayOfYear == 1 ? 2 : DateTime.Now.DayOfYear - 1);
        // The valid claim sets PermitGiveReward to 1 and hides both the panel and the button.
        panel.GetComponent<Nextdayreward>().GetRewardBtn();
        Assert.Equal(1, PlayerPrefs.GetInt("PermitGiveReward"));
        Assert.False(panel.activeSelf);
        Assert.False(btn.activeSelf);

        CharaMakeManager maker = null;
        GiftBtn again = null;
        Engine.Build(() =>
        {
            Obj("CharaMakeCanvasManager", null, typeof(CharaMakeCanvasManager));
            maker = Obj("CharaMakeManager", null, typeof(CharaMakeManager)).GetComponent<CharaMakeManager>();
            maker.enabled = false; // awake for its locks; its Start builds the body from art not here
            Obj("DoNextdayReward", null, typeof(DoNextdayReward));
            again = Obj("GiftBtn2", null, typeof(GiftBtn)).GetComponent<GiftBtn>();
            again.GiftPanel = Obj("GiftPanel2");
            again.GiftPanel.SetActive(false);
        });
        // Before any Step cloth 16 is still locked. After one Step, cloth 16, hair 16, glasses 8
        // and accessory 3 are unlocked while accessory 4 stays locked. The flag drops back to 0,
        // and the second gift button and its panel are hidden.
        Assert.True(maker.GetisLockCloth(16));
        Engine.Step();
        Assert.False(maker.GetisLockCloth(16));
        Assert.False(maker.GetisLockHair(16));
        Assert.False(maker.GetisLockGlasses(8));
        Assert.False(maker.GetisLockAcce(3));
        Assert.True(maker.GetisLockAcce(4));
        Assert.Equal(0, PlayerPrefs.GetInt("PermitGiveReward"));
        Assert.False(again.gameObject.activeSelf);
        Assert.False(again.GiftPanel.activeSelf);
    }

    // ---- 15.2 ----

    // The town's hub with the player at the origin; the frame counter starts from 0.
    static SystemManager Town()
    {
        // FrameCnt is static and outlives a test, so it is zeroed here, or an earlier test's count
        // would carry over.
        SystemManager.FrameCnt = 0;
        SystemManager sys = Obj("SystemManager", null, typeof(SystemManager)).GetComponent<SystemManager>();
        // A bare tagged player at the origin; the distance tests place props relative to it.
        sys.m_Character = Obj("Player");
        sys.m_Character.tag = "Player";
        return sys;
    }

    /// <summary>
    /// setup runs right after the components are added, and every caller here calls Prop inside
    /// Engine.Build.
    /// </summary>
    static CharaMove Prop(string name, Vector3 pos, Action<CharaMove> setup)
    {
        GameObject go = Obj(name, null, typeof(Rigidbody), typeof(CharaMove));
        go.transform.position = pos;
        setup(go.GetComponent<CharaMove>());
        return go.GetComponent<CharaMove>();
    }

    [Fact]
    public void JellyPropSquashesOnlyOnAHardBumpAndHopsAtItsInterval()
    {
        CharaMove jelly = null, hopper = null, tall = null;
        Engine.Build(() =>
        {
            Town();
            jelly = Prop("Jelly", Vector3.zero, c => c.JellyAnime = true);
            tall = Prop("Tall", Vector3.zero, c => { c.JellyAnime = true; c.transform.localScale = new Vector3(1f, 2f, 1f); });
            hopper = Prop("Hopper", Vector3.zero, c => { c.AutoJump = true; c.JumpInterval = 1f; });
        });
        Engine.Step();
        // A bump carrying 1.5 is not hard enough: three frames later the y scale is still 1.
        Send(jelly, "OnCollisionEnter", new Collision(null, new Vector3(1.5f, 0f, 0f)));
        Engine.Step(3);
        Assert.Equal(1f, jelly.transform.localScale.y);

        // A bump with 2 starts the squash on both props.
        Send(jelly, "OnCollisionEnter", new Collision(null, new Vector3(2f, 0f, 0f)));
        Send(tall, "OnCollisionEnter", new Collision(null, new Vector3(2f, 0f, 0f)));
        // Records y only when it differs from the last entry, so over 12 frames the list holds
        // each distinct step of the curve once: 1, 0.9, 0.7, 0.67, 0.66, 0.8, 1.
        var heights = new List<float> { 1f };
        for (int i = 0; i < 12; i++)
        {
            Engine.Step();
            float y = jelly.transform.localScale.y;
            if (heights.Count == 0 || heights[heights.Count - 1] != y) heights.Add(y);
        }
        Assert.Equal(new[] { 1f, 0.9f, 0.7f, 0.67f, 0.66f, 0.8f, 1f }, heights);
        // The taller prop took the same bump, yet its y scale is expected to remain 2.
        Assert.Equal(2f, tall.transform.localScale.y);

        // The hopper has no upward speed at first. After 0.9 more seconds, with JumpInterval 1 and
        // the frames already stepped, its vertical velocity is expected to be 2 to three decimals.
        Rigidbody body = hopper.GetComponent<Rigidbody>();
        Assert.Equal(0f, body.velocity.y);
        Engine.StepSeconds(0.9f);
        Assert.Equal(2f, body.velocity.y, 3);
    }

    [Fact]
    public void SleepingPropKeepsItsZzzForTenSecondsEachTimeItShowsAgain()
    {
        CharaMove cat = null;
        Engine.Build(() =>
        {
            Town();
            Obj("SettingManager", null, typeof(SettingManager));
            // The ZZZ prefab carries ParticleRemoverOnActiveFalse.
            Obj("ParticleManager", null, typeof(ParticleManager)).GetComponent<ParticleManager>().ZZZ = Engine.CreatePrefab("ZZZ", typeof(ParticleRemoverOnActiveFalse));
            cat = Prop("Cat", Vector3.zero, c => c.ParticleZZZ = true);
        });
        Engine.StepSeconds(5f);
        // After five seconds the cat's first child is its zzz. Turning the cat off and on restarts
        // a ten-second span, so the zzz is still up and parented 6 seconds after the toggle and
        // gone 11 seconds after it.
        GameObject zzz = cat.transform.GetChild(0).gameObject;
        cat.gameObject.SetActive(false);
        cat.gameObject.SetActive(true);
        Engine.StepSeconds(6f);
        Assert.True(zzz.activeSelf && zzz.transform.parent == cat.transform);
        Engine.StepSeconds(5f);
        Assert.False(zzz.activeSelf);
    }

    [Fact]
    public void ColourAnimationStopsAfterItsLoopCount()
    {
        UIAnimation flash = Obj("Flash", null, typeof(Image), typeof(UIAnimation)).GetComponent<UIAnimation>();
        Engine.Step();
        // The last argument is 3: the component is still enabled after two frames and turns itself
        // off on the third.
        flash.ColorAnimeStart(1f, 0f, 0f, 1f, 1f, 3);
        Engine.Step(2);
        Assert.True(flash.enabled);
        Engine.Step();
        Assert.False(flash.enabled);
    }

    [Fact]
    public void FarPropsStopMovingAndDistantOnesAreRemoved()
    {
        CharaMove near = null, far = null, gone = null;
        Engine.Build(() =>
        {
            Town();
            // The player is at the origin, so Near is 300 away and Far 301. Only Near is expected
            // to keep turning, and Gone at 301 along z is expected to be destroyed within ten
            // frames.
            near = Prop("Near", new Vector3(300f, 0f, 0f), c => c.Rotate = 1f);
            far = Prop("Far", new Vector3(301f, 0f, 0f), c => c.Rotate = 1f);
            gone = Prop("Gone", new Vector3(0f, 0f, 301f), c => c.DistantDestroy = true);
        });
        Engine.Step(10);
        float nearTurn = near.transform.localEulerAngles.y;
        Assert.True(nearTurn > 5f);
        Assert.True(far.transform.localEulerAngles.y < 5f);
        // Uses Unity's overloaded equality, which reads a destroyed object as null.
        Assert.True(gone == null);
        // Ten more frames confirm the near prop keeps turning rather than stopping.
        Engine.Step(10);
        Assert.True(near.transform.localEulerAngles.y > nearTurn);
    }

    [Fact]
    public void HardHitSoundsNearThePlayerAndHidesTheObjectAfterThreeMinutes()
    {
        ColliderSound box = null, farBox = null;
        Engine.Build(() =>
        {
            AdsPart();
            Town();
            box = Obj("Box", null, typeof(ColliderSound)).GetComponent<ColliderSound>();
            farBox = Obj("FarBox", null, typeof(ColliderSound)).GetComponent<ColliderSound>();
            farBox.transform.position = new Vector3(500f, 0f, 0f);
        });
        Engine.Step();
        // The SoundManager's AudioSources, read after the first Step.
        AudioSource[] sources = SoundManager.Instance.GetComponents<AudioSource>();
        // The near hits differ only in y, 2 against 2.1. The first must stay silent and the second
        // play hit1, so the cutoff lies between them. The far box at x 500 stays silent even with
        // (10, 0, 0).
        Send(box, "OnCollisionEnter", new Collision(null, new Vector3(4f, 2f, 0f)));
        Send(farBox, "OnCollisionEnter", new Collision(null, new Vector3(10f, 0f, 0f)));
        Assert.DoesNotContain(sources, a => a.isPlaying);

        Send(box, "OnCollisionEnter", new Collision(null, new Vector3(4f, 2.1f, 0f)));
        Assert.Contains(sources, a => a.isPlaying && a.clip.name == "hit1");
        // 179 seconds after the loud hit the box is still active; 1.1 seconds later, past three
        // minutes, it is hidden. The far box, never hit loudly, stays.
        Engine.StepSeconds(179f);
        Assert.True(box.gameObject.activeSelf);
        Engine.StepSeconds(1.1f);
        Assert.False(box.gameObject.activeSelf);
        Assert.True(farBox.gameObject.activeSelf);
    }

    [Fact]
    public void TouchedCollidersTurnFrictionlessAndPropsSpinOnDemand()
    {
        // The object is activated only after its material and ColliderToFrictionLess are in place.
        GameObject ice = Make<BoxCollider>("Ice").gameObject;
        ice.GetComponent<BoxCollider>().sharedMaterial = new PhysicMaterial("Ice") { dynamicFriction = 0f, staticFriction = 0f };
        ice.AddComponent<ColliderToFrictionLess>();
        ice.SetActive(true);
        BoxCollider crate = Obj("Crate", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
        crate.sharedMaterial = new PhysicMaterial("Wood") { dynamicFriction = 0.6f, staticFriction = 0.6f };
        // After an enter and an exit, the crate's own material is expected to carry the ice's zero
        // friction and to keep it after the exit.
        Send(ice.GetComponent<ColliderToFrictionLess>(), "OnCollisionEnter", new Collision(crate));
        Send(ice.GetComponent<ColliderToFrictionLess>(), "OnCollisionExit", new Collision(crate));
        Assert.Equal(0f, crate.sharedMaterial.dynamicFriction);
        Assert.Equal(0f, crate.sharedMaterial.staticFriction);

        GameObject wheel = Obj("Wheel", null, typeof(Rigidbody), typeof(AddToruku));
        // The wheel is turned 90 degrees about y, so its local axes differ from world ones. A
        // torque of -50 is expected to give -1 on world x and nothing on z.
        wheel.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        wheel.GetComponent<AddToruku>().AddTorque(-50f);
        Vector3 spin = wheel.GetComponent<Rigidbody>().angularVelocity;
        Assert.Equal(-1f, spin.x, 3);
        Assert.Equal(0f, spin.z, 3);

        TransformRotator deco = Obj("Deco", null, typeof(TransformRotator)).GetComponent<TransformRotator>();
        deco.rotateSpeed = 30f;
        // One Step, then two seconds at 30 degrees a second, gives 60 degrees about y.
        Engine.Step();
        Engine.StepSeconds(2f);
        Assert.Equal(60f, deco.transform.eulerAngles.y, 2);
    }

    // ---- 15.3 ----

    static ObjectMovePoint Platform(bool loop, params Vector3[] points)
    {
        ObjectMovePoint mover = Make<ObjectMovePoint>("Platform");
        Set(mover, "MovePoints", points.Select(p => { GameObject g = Obj("Point"); g.transform.position = p; return g.transform; }).ToArray());
        Set(mover, "Loop", loop);
        Set(mover, "speed", 2f);
        // Disabled before its object is activated, so the platform test expects it to stay at the
        // origin until MoveStart.
        mover.enabled = false;
        mover.gameObject.SetActive(true);
        return mover;
    }

    [Fact]
    public void PlatformStartsOnItsEventCarriesThePlayerAndStopsAtTheLastPoint()
    {
        ObjectMovePoint mover = Platform(false, new Vector3(0f, 0f, 2f), new Vector3(2f, 0f, 2f));
        GameObject world = Obj("Characters");
        GameObject player = Obj("Player", world, typeof(CapsuleCollider));
        // Tag and CharacterStatus go on while the player is inactive; the npc gets neither.
        player.SetActive(false);
        player.tag = "Player";
        player.AddComponent<CharacterStatus>();
        player.SetActive(true);
        GameObject npc = Obj("Npc", world, typeof(CapsuleCollider));
        OnCollisionParent floor = mover.gameObject.AddComponent<OnCollisionParent>();
        Engine.Step(10);
        Assert.Equal(Vector3.zero, mover.transform.position);

        mover.MoveStart();
        // Only the tagged player is parented to the platform; the npc stays under Characters.
        Send(floor, "OnCollisionEnter", new Collision(player.GetComponent<Collider>()));
        Send(floor, "OnCollisionEnter", new Collision(npc.GetComponent<Collider>()));
        Assert.Same(mover.transform, player.transform.parent);
        Assert.Same(world.transform, npc.transform.parent);
        // At speed 2 the first leg from the origin to (0, 0, 2) takes one second, so at 1.05 s the
        // platform and the carried player are both there. The 2-unit second leg ends by 3.05 s,
        // after which the non-looping mover disables itself and MoveStart cannot restart it.
        Engine.StepSeconds(1.05f);
        Assert.Equal(new Vector3(0f, 0f, 2f), mover.transform.position);
        Assert.Equal(new Vector3(0f, 0f, 2f), player.transform.position);
        Engine.StepSeconds(2f);
        Assert.Equal(new Vector3(2f, 0f, 2f), mover.transform.position);
        Assert.False(mover.enabled);
        mover.MoveStart();
        Assert.False(mover.enabled);

        // Leaving the floor puts the player back under Characters at its world position (2, 0, 2).
        Send(floor, "OnCollisionExit", new Collision(player.GetComponent<Collider>()));
        Assert.Same(world.transform, player.transform.parent);
        Assert.Equal(new Vector3(2f, 0f, 2f), player.transform.position);
    }

    [Fact]
    public void LoopingPlatformTurnsBackNearEachPointAndFacesWhereItGoes()
    {
        ObjectMovePoint mover = Platform(true, new Vector3(1f, 0f, 0f), new Vector3(-1f, 0f, 0f));
        Set(mover, "LookAtNextPoint", true);
        mover.MoveStart();
        Engine.StepSeconds(0.4f);
        // After 0.4 s the facing is expected to be 0.1 × 0.4 × Rad2Deg, about 2.29 degrees, from
        // forward, leaning toward +x where the first point lies.
        Assert.Equal(0.1f * 0.4f * Mathf.Rad2Deg, Vector3.Angle(Vector3.forward, mover.transform.forward), 1);
        Assert.True(mover.transform.forward.x > 0f);
        // min starts at 0. Over 100 frames the lowest x must fall between -1 and -0.75, so the
        // platform turns back near (-1, 0, 0) without passing it. It must then be more than 0.5
        // back toward +x and still enabled, since Loop is on.
        float min = 0f;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            min = Mathf.Min(min, mover.transform.position.x);
        }
        Assert.InRange(min, -1f, -0.75f);
        Assert.True(mover.transform.position.x > min + 0.5f);
        Assert.True(mover.enabled);
    }

    // ---- 15.4 ----

    [Fact]
    public void FarAndPlaceholderObjectsHideThemselvesAndTheWarpedObjectTakesTheDummysSpot()
    {
        GameObject edge = null, beyond = null, hidden = null, oneFrame = null, debug = null;
        WarpObjOnVisibleDummy dummy = null;
        Engine.Build(() =>
        {
            AdsPart();
            Town();
            edge = Obj("Edge", null, typeof(DistanceCheckUnvisible));
            // Edge is 499 from the player. Beyond is sqrt(300² + 400²) = 500 away, is still shown
            // after the first Step and is hidden after the second.
            edge.transform.position = new Vector3(0f, 0f, 499f);
            beyond = Obj("Beyond", null, typeof(DistanceCheckUnvisible));
            beyond.transform.position = new Vector3(0f, 300f, 400f);
            hidden = Obj("Placeholder", null, typeof(OnAwakeUnVisible));
            oneFrame = Obj("OneFrame", null, typeof(OnUpdateUnVisible), typeof(TransformRotator));
            debug = Obj("DebugText", null, typeof(DebugDVisible));
            dummy = Obj("Dummy", null, typeof(WarpObjOnVisibleDummy)).GetComponent<WarpObjOnVisibleDummy>();
            dummy.transform.position = new Vector3(5f, 0f, 7f);
            Set(dummy, "WarpObj", Obj("Balloon"));
        });
        // These come before any Step: the placeholder must already be hidden, while the one-frame
        // object waits for its first update.
        Assert.False(hidden.activeSelf);
        Assert.True(oneFrame.activeSelf);
        Engine.Step();
        Assert.False(oneFrame.activeSelf);
        // LogON is off in this scene; the next test turns it on and expects the debug object to
        // stay.
        Assert.False(debug.activeSelf);
        Assert.True(beyond.activeSelf);
        Engine.Step();
        Assert.True(edge.activeSelf);
        Assert.False(beyond.activeSelf);

        GameObject balloon = (GameObject)Get(dummy, "WarpObj");
        // The balloon starts at the origin; OnBecameInvisible on the dummy moves it to the dummy's
        // (5, 0, 7).
        Assert.Equal(Vector3.zero, balloon.transform.position);
        Send(dummy, "OnBecameInvisible", null);
        Assert.Equal(new Vector3(5f, 0f, 7f), balloon.transform.position);
    }

    [Fact]
    public void DebugObjectsStayWhileLoggingAndTimedObjectsGoAfterFiveMinutesUnlessDisabled()
    {
        GameObject debug = null, timed = null, stopped = null;
        Engine.Build(() =>
        {
            AdsPart();
            // LogON is set before DebugDVisible is added.
            SoundManager.Instance.LogON = true;
            debug = Obj("DebugText", null, typeof(DebugDVisible));
            timed = Obj("Shell", null, typeof(DestroyTimer));
            stopped = Obj("Kept", null, typeof(DestroyTimer));
        });
        Engine.Step();
        // Disabling one timer after the first Step keeps its object past five minutes. The enabled
        // one is present at 299 s and destroyed 1.1 s later.
        stopped.GetComponent<DestroyTimer>().enabled = false;
        Engine.StepSeconds(299f);
        Assert.True(debug.activeSelf);
        Assert.True(timed != null);
        Engine.StepSeconds(1.1f);
        Assert.True(timed == null);
        Assert.True(stopped != null);
    }

    // ---- 15.5 ----

    [Fact]
    public void WindSwaysTheSpringBonesUntilTurnedOffAndTheHeadFacesItsTarget()
    {
        UnityChan.RandomWind wind = null;
        UnityChan.SpringBone[] bones = null;
        LookAtFace head = null;
        Engine.Build(() =>
        {
            GameObject hair = Obj("Hair", null, typeof(UnityChan.SpringManager), typeof(UnityChan.RandomWind));
            bones = new[] { Obj("Bone1", hair, typeof(UnityChan.SpringBone)), Obj("Bone2", hair, typeof(UnityChan.SpringBone)) }
                .Select(b => b.GetComponent<UnityChan.SpringBone>()).ToArray();
            hair.GetComponent<UnityChan.SpringManager>().springBones = bones;
            wind = hair.GetComponent<UnityChan.RandomWind>();
            head = Obj("Head", null, typeof(LookAtFace)).GetComponent<LookAtFace>();
            head.transform.position = new Vector3(1f, 2f, 0f);
        });
        // Over ten frames both bones get the same force, with x in [0, 0.005] and no y or z. More
        // than five distinct x values are expected, so the wind varies from frame to frame.
        // Turning isWindActive off zeroes it on the next frame.
        var forces = new HashSet<float>();
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            Vector3 f = bones[1].springForce;
            Assert.True(f.x >= 0f && f.x <= 0.005f && f.y == 0f && f.z == 0f);
            Assert.Equal(f, bones[0].springForce);
            forces.Add(f.x);
        }
        Assert.True(forces.Count > 5);
        wind.isWindActive = false;
        Engine.Step();
        Assert.Equal(Vector3.zero, bones[0].springForce);

        // With no Target the head keeps its own 30-degree yaw. A target at (1, 2, -5), straight
        // behind the head at (1, 2, 0), should turn its forward to within 0.01 degrees of back in
        // one Step.
        head.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        Engine.Step();
        Assert.Equal(30f, head.transform.eulerAngles.y, 3);
        Set(head, "Target", Obj("Face").transform);
        ((Transform)Get(head, "Target")).position = new Vector3(1f, 2f, -5f);
        Engine.Step();
        Assert.True(Vector3.Angle(Vector3.back, head.transform.forward) < 0.01f);
    }

    // ---- 15.6 ----

    [Fact]
    public void SharedServicesSurviveSceneChangesOnceAndQueuedObjectsAreDestroyedTogether()
    {
        // Each scene load builds a SoundManager under a DontDestroy parent, plus a DestroyManager.
        SceneManager.SceneBuilder = n =>
        {
            Obj("SoundManager", Obj("DontDestroy", null, typeof(DontDestroy)), typeof(SoundManager));
            Obj("DestroyManager", null, typeof(DestroyManager));
        };
        SoundManager early = SoundManager.Instance;
        // Null before the first load, since no SoundManager exists yet.
        Assert.Null(early);
        SceneManager.LoadScene("Title");
        SoundManager sound = SoundManager.Instance;
        DontDestroy kept = UnityEngine.Object.FindObjectOfType<DontDestroy>();
        DestroyManager manager = DestroyManager.Instance;
        Assert.Equal(1 + 8 + 2, sound.GetComponents<AudioSource>().Length);

        // The second load builds a duplicate of each. After a frame only one of each is expected,
        // and Instance should still return the first ones.
        SceneManager.LoadScene("Title");
        Engine.Step();
        Assert.Same(sound, SoundManager.Instance);
        Assert.True(kept != null);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DontDestroy>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DestroyManager>());
        Assert.Same(manager, DestroyManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundManager>());

        GameObject weapon = Obj("Weapon"), ragdoll = Obj("Ragdoll");
        // Both objects are queued, and ragdoll is then destroyed on its own before DestoryAll. The
        // test expects DestoryAll to handle that entry, destroy weapon and leave the DestroyObj
        // list empty.
        manager.AddDestroyObj(weapon);
        manager.AddDestroyObj(ragdoll);
        UnityEngine.Object.Destroy(ragdoll);
        Engine.Step();
        manager.DestoryAll();
        Engine.Step();
        Assert.True(weapon == null);
        Assert.Empty((List<GameObject>)Get(manager, "DestroyObj"));
    }
}
