using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Title scene and leaving it for a game.</summary>
public class TitleTests : TestScene
{
    /// <summary>
    /// First throws InvalidOperationException when no component of type T has this exact name, so a
    /// renamed UI object fails here rather than later on null.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    static void LoadTitle()
    {
        // The builder runs only for "Title", so any other scene name loads as an empty scene.
        SceneManager.SceneBuilder = name => { if (name == "Title") TitleScene.Build(); };
        SceneManager.LoadScene("Title");
    }

    [Fact]
    public void TitleStartsTheMusicHidesLoadWithoutASaveAndKeepsTheVolumesSetInSettings()
    {
        // Time is stopped beforehand so the assert below proves the Title scene sets timeScale
        // back to 1.
        Time.timeScale = 0f;
        LoadTitle();
        // Registered with DestroyManager before the first frame, so the Title scene should destroy
        // it while starting.
        GameObject leftover = new GameObject("GeneratedWeapon");
        DestroyManager.Instance.AddDestroyObj(leftover);
        Engine.Step(2);

        AudioSource bgm = SoundManager.Instance.GetComponents<AudioSource>().First(a => a.loop);
        Assert.True(bgm.isPlaying);
        Assert.Equal("audiostock_95964s", bgm.clip.name);
        Assert.Equal(1f, Time.timeScale);
        // A destroyed UnityEngine.Object compares equal to null through Unity's overloaded ==,
        // which is why == is used here and not Assert.Null.
        Assert.True(leftover == null);
        Assert.Equal("Ver " + Application.version, Find<Text>("VerText").text);
        // With no "Saved" key in ES3, the Load button stays hidden.
        Assert.False(TitleManager.Instance.LoadButton.activeSelf);

        Scene.Wired["buttonshowsystemsettingontitle true"].onClick.Invoke();
        // 0.7 is the BGM slider's value on a first start.
        Assert.Equal(0.7f, TitleManager.Instance.Sliders[0].value);
        TitleManager.Instance.Sliders[0].value = 0.25f;
        Find<Toggle>("MemorySaveToggle").isOn = true;
        Assert.True(SettingManager.Instance.MemorySave && ES3.Load<bool>("MemorySave"));
        // Turning MemorySave on also drops texture quality by one mip level.
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Localize.Instance.CurrentLanguage = "English";
        Scene.Wired["buttonshowsystemsettingontitle false"].onClick.Invoke();
        Assert.False(TitleManager.Instance.CanvasSystem.activeSelf);

        // Writing the "Saved" key is what makes the second title show the Load button.
        ES3.Save("Saved", new[] { true, false });
        LoadTitle();
        Engine.Step(2);
        // The volume and language set in the settings panel must survive a reload of the scene.
        Assert.Equal(0.25f, SoundManager.Instance.volume.bgm);
        Assert.Equal("English", Localize.Instance.CurrentLanguage);
        Assert.True(TitleManager.Instance.LoadButton.activeSelf);
    }

    [Fact]
    public void VolumeSlidersSetTheMixerInDecibelsAndKeepTheFraction()
    {
        LoadTitle();
        Engine.Step();
        SliderSetting sliders = TitleManager.Instance.CanvasSystem.GetComponent<SliderSetting>();
        AudioMixer mixer = SoundManager.Instance.m_AudioMixer;

        // The asserted values fit a linear map from the slider's 0..1 to -80..0 dB: 0 gives -80,
        // 0.5 gives -80 + 0.5 * 80 = -40, 1 gives 0.
        sliders.OnSlideBGM(0.5f);
        sliders.OnSlideSE(0f);
        sliders.OnSlideVoice(1f);

        Assert.True(mixer.GetFloat("BGMVolume", out float bgm) && bgm == -40f);
        Assert.True(mixer.GetFloat("SEVolume", out float se) && se == -80f);
        Assert.True(mixer.GetFloat("VoiceVolume", out float voice) && voice == 0f);
        // The mixer takes decibels, but the SoundManager keeps the raw slider fraction.
        Assert.Equal(0.5f, SoundManager.Instance.volume.bgm);
    }

    [Fact]
    public void LanguageIsChineseOnAFirstStartAndTextsComeFromItsTable()
    {
        LoadTitle();
        Engine.Step();
        Localize localize = Localize.Instance;
        Set(localize, "word", new[] { new Localize.Word { Key = "お金が足りない", English = "You dont have enough money", Chinese = "钱不够" } });
        Set(localize, "chat", new[] { new Localize.Word { Key = "こんにちは", English = "Hello" } });

        // Chinese is the language on a first start, before any language has been saved.
        Assert.Equal("Chinese", localize.CurrentLanguage);
        Assert.Equal("钱不够", localize.FindKey("お金が足りない"));
        // The chat entry has no Chinese text, so the key itself comes back.
        Assert.Equal("こんにちは", localize.FindChat("こんにちは"));
        // A key missing from the table is returned unchanged.
        Assert.Equal("未知", localize.FindKey("未知"));

        localize.CurrentLanguage = "English";
        localize.SaveCurrentLanguage();
        Assert.Equal("You dont have enough money", localize.FindKey("お金が足りない"));
        Assert.Equal("Hello", localize.FindChat("こんにちは"));
        // The saved language must outlive a reload of the title.
        LoadTitle();
        Engine.Step();
        Assert.Equal("English", Localize.Instance.CurrentLanguage);
    }

    [Fact]
    public void NewGameAndLoadSetTheLoadFlagAndFadeThroughLoadGameLaunchToTheGame()
    {
        LoadTitle();
        Engine.Step();
        List<string> loaded = GameSceneHelper.FollowScenesFromTitle();

        // Load slot 1 is stored as LoadSlot 0, so slots are 0-based.
        Scene.Wired["buttonload1gameontitle"].onClick.Invoke();
        Assert.True(LoadGameManager.Instance.LoadFlag);
        Assert.Equal(0, LoadGameManager.Instance.LoadSlot);
        // No scene changes during the fade; both loads happen only after it.
        Assert.Empty(loaded);
        Engine.StepSeconds(3f);
        Assert.Empty(Engine.Exceptions);
        // The game is reached through LoadGameLaunch first, then Launch, in that order.
        Assert.Equal(new[] { "LoadGameLaunch", "Launch" }, loaded);

        LoadTitle();
        Engine.Step();
        loaded = GameSceneHelper.FollowScenesFromTitle();
        Scene.Wired["buttonstart"].onClick.Invoke();
        Engine.StepSeconds(3f);
        Assert.Equal(new[] { "LoadGameLaunch", "Launch" }, loaded);
        // New Game goes by the same path but leaves LoadFlag false.
        Assert.False(LoadGameManager.Instance.LoadFlag);
    }
}
