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
    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.m_AudioMixer = new AudioMixer("MainMixer");
        Scene.Set(sound, "bgmClips", new[] { new AudioClip("audiostock_95964s", 120f) });
        Scene.Set(sound, "seClips", new[] { new AudioClip("se_button_enter"), new AudioClip("itemmodesem") });

        Localize localize = new GameObject("Localize").AddComponent<Localize>();
        foreach (string table in new[] { "word", "chat", "Name", "Damage", "Die", "shop", "Aisatu", "EventNotice" })
        {
            Scene.Set(localize, table, new Localize.Word[0]);
        }
        new GameObject("SettingManager").AddComponent<SettingManager>();
        new GameObject("LoadGameManager").AddComponent<LoadGameManager>();
        new GameObject("DestroyManager").AddComponent<DestroyManager>();

        GameObject canvas = Scene.UI("Canvas", null, typeof(Canvas));
        TitleManager title = new GameObject("TitleManager").AddComponent<TitleManager>();
        Scene.Button("ButtonStart", canvas, "New Game");
        title.LoadButton = Scene.Button("LoadButton", canvas, "Load").gameObject;
        Scene.Set(title, "ReviewButton", Scene.Button("ReviewButton", canvas, "Review").gameObject);
        Scene.Button("ButtonSystemSetting", canvas, "Setting").onClick.AddListener(() => title.ShowSystemSetting(true));
        Scene.Set(title, "VerText", Scene.Text("VerText", canvas, ""));
        Scene.Set(title, "Canvas1GB", Scene.UI("Canvas1GB", canvas));

        GameObject system = Scene.UI("CanvasSystem", null, typeof(Canvas));
        title.CanvasSystem = system;
        SliderSetting sliders = system.AddComponent<SliderSetting>();
        title.Sliders = new[]
        {
            Scene.Slider("SliderBGM", system, sliders.OnSlideBGM),
            Scene.Slider("SliderSE", system, sliders.OnSlideSE),
            Scene.Slider("SliderVoice", system, sliders.OnSlideVoice),
        };
        Scene.Button("ButtonClose", system, "Close").onClick.AddListener(() => title.ShowSystemSetting(false));
        SystemSettingManager settings = new GameObject("SystemSettingManager").AddComponent<SystemSettingManager>();
        settings.farCliptext = Scene.Text("FarClipText", system, "140m");
        settings.ZZZToggle = Scene.Toggle("ZZZToggle", system);
        settings.MemorySave = Scene.Toggle("MemorySaveToggle", system);
        system.SetActive(false);
    }
}
