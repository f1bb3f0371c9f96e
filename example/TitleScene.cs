using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part for the Title scene: the objects the scene holds, with the values it gives
/// them (placeholder art and sounds, since those are engine content).
/// </summary>
public static class TitleScene
{
    /// <summary>
    /// The system canvas is built active so its controls can be wired, and is hidden only at the
    /// end.
    /// </summary>
    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.m_AudioMixer = new AudioMixer("MainMixer");
        // The strings name fields of the component; a renamed field must be renamed here too.
        Scene.Set(sound, "bgmClips", new[] { new AudioClip("audiostock_95964s", 120f) });
        Scene.Set(sound, "seClips", new[] { new AudioClip("se_button_enter"), new AudioClip("itemmodesem") });

        Localize localize = new GameObject("Localize").AddComponent<Localize>();
        // Every table is given an empty array rather than being left unset.
        foreach (string table in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" })
        {
            Scene.Set(localize, table, new Localize.Word[0]);
        }
        new GameObject("SettingManager").AddComponent<SettingManager>();
        new GameObject("LoadGameManager").AddComponent<LoadGameManager>();
        new GameObject("DestroyManager").AddComponent<DestroyManager>();

        GameObject canvas = Scene.UI("Canvas", null, typeof(Canvas));
        TitleManager title = new GameObject("TitleManager").AddComponent<TitleManager>();
        Scene.Press(Scene.Button("ButtonStart", canvas, "New Game"), "ButtonStart");
        title.LoadButton = Scene.Press(Scene.Button("LoadButton", canvas, "Load"), "ButtonLoad1GameOnTitle").gameObject;
        Scene.Set(title, "ReviewButton", Scene.Press(Scene.Button("ReviewButton", canvas, "Review"), "ButtonReview").gameObject);
        // The same handler opens the system settings with true and closes them with false.
        Scene.Press(Scene.Button("ButtonSystemSetting", canvas, "Setting"), "ButtonShowSystemSettingOnTitle", true);
        Scene.Set(title, "VerText", Scene.Text("VerText", canvas, ""));
        Scene.Set(title, "Canvas1GB", Scene.UI("Canvas1GB", canvas));

        GameObject system = Scene.UI("CanvasSystem", null, typeof(Canvas));
        title.CanvasSystem = system;
        SliderSetting sliders = system.AddComponent<SliderSetting>();
        // The title manager gets the sliders in the order BGM, SE, Voice.
        title.Sliders = new[]
        {
            Scene.Slider("SliderBGM", system, sliders.OnSlideBGM),
            Scene.Slider("SliderSE", system, sliders.OnSlideSE),
            Scene.Slider("SliderVoice", system, sliders.OnSlideVoice),
        };
        Scene.Press(Scene.Button("ButtonLanguage", system, "Language:Chinese"), "ButtonChangeLanguage");
        Scene.Press(Scene.Button("ButtonClose", system, "Close"), "ButtonShowSystemSettingOnTitle", false);
        SystemSettingManager settings = new GameObject("SystemSettingManager").AddComponent<SystemSettingManager>();
        settings.farCliptext = Scene.Text("FarClipText", system, "140m");
        settings.ZZZToggle = Scene.Toggle("ZZZToggle", system);
        settings.MemorySave = Scene.Toggle("MemorySaveToggle", system, "MemorySave");
        // The settings screen starts hidden; only the Setting button shows it.
        system.SetActive(false);
    }
}
