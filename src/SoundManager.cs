using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays BGM, SE and voice clips by name from the clip lists the scene fills, and keeps the
/// volumes in the global ES3 keys "VolumeBGM", "VolumeSE" and "VolumeVoice" (like the language).
/// Volumes reach the mixer as SliderSetting maps them (0..1 onto -80..0 dB). Mute is only set by
/// AdsManager while a video plays, so it silences everything but is not saved.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public SoundVolume volume = new SoundVolume();
    public AudioMixer m_AudioMixer;
    // Debug logging on; DebugDVisible hides debug objects when off.
    public bool LogON = false;

    [SerializeField] private AudioClip[] bgmClips = new AudioClip[0];
    [SerializeField] private AudioClip[] seClips = new AudioClip[0];
    [SerializeField] private AudioClip[] voiceClips = new AudioClip[0];
    // Mixer groups the created sources output to (optional).
    [SerializeField] private AudioMixerGroup bgmGroup;
    [SerializeField] private AudioMixerGroup seGroup;
    [SerializeField] private AudioMixerGroup voiceGroup;
    // How many SE and voice clips can sound at once.
    [SerializeField] private int seChannels = 8;
    [SerializeField] private int voiceChannels = 2;

    private AudioSource bgmSource;
    private AudioSource[] seSources;
    private AudioSource[] voiceSources;
    private bool appliedMute;

    const string KeyBgm = "VolumeBGM";
    const string KeySe = "VolumeSE";
    const string KeyVoice = "VolumeVoice";

    protected override void Init()
    {
        bgmSource = MakeSource(bgmGroup, true);
        seSources = new AudioSource[Mathf.Max(1, seChannels)];
        for (int i = 0; i < seSources.Length; i++)
        {
            seSources[i] = MakeSource(seGroup, false);
        }
        voiceSources = new AudioSource[Mathf.Max(1, voiceChannels)];
        for (int i = 0; i < voiceSources.Length; i++)
        {
            voiceSources[i] = MakeSource(voiceGroup, false);
        }
        LoadVolumeAll();
    }

    AudioSource MakeSource(AudioMixerGroup group, bool loop)
    {
        AudioSource src = gameObject.AddComponent<AudioSource>();
        src.playOnAwake = false;
        src.loop = loop;
        if (group != null)
        {
            src.outputAudioMixerGroup = group;
        }
        return src;
    }

    void Update()
    {
        // Mute is a plain field that other scripts flip, so it is applied when it changes.
        if (appliedMute != volume.mute)
        {
            ApplyVolumeAll();
        }
    }

    AudioClip FindClip(AudioClip[] clips, string name, string kind)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == name)
            {
                return clips[i];
            }
        }
        Debug.LogWarning("SoundManager: no " + kind + " clip named \"" + name + "\"");
        return null;
    }

    // A free source of the set, or the first one (cut off) when all are busy.
    AudioSource FreeSource(AudioSource[] sources)
    {
        for (int i = 0; i < sources.Length; i++)
        {
            if (!sources[i].isPlaying)
            {
                return sources[i];
            }
        }
        return sources[0];
    }

    public void PlaySe(string name)
    {
        InitIfNeeded();
        AudioClip clip = FindClip(seClips, name, "SE");
        if (clip == null)
        {
            return;
        }
        AudioSource src = FreeSource(seSources);
        src.clip = clip;
        src.Play();
        if (LogON) Debug.Log("PlaySe " + name);
    }

    public void PlayVoice(string name)
    {
        InitIfNeeded();
        AudioClip clip = FindClip(voiceClips, name, "voice");
        if (clip == null)
        {
            return;
        }
        AudioSource src = FreeSource(voiceSources);
        src.clip = clip;
        src.Play();
        if (LogON) Debug.Log("PlayVoice " + name);
    }

    // Starts the named BGM from the top, replacing what plays; the same BGM already playing goes on.
    public void PlayBgm(string name)
    {
        InitIfNeeded();
        AudioClip clip = FindClip(bgmClips, name, "BGM");
        if (clip == null)
        {
            return;
        }
        if (bgmSource.clip == clip && bgmSource.isPlaying)
        {
            return;
        }
        bgmSource.Stop();
        bgmSource.clip = clip;
        bgmSource.Play();
        if (LogON) Debug.Log("PlayBgm " + name);
    }

    // Pauses the BGM only if the named one is the current one.
    public void PauseBgm(string name)
    {
        InitIfNeeded();
        if (bgmSource.clip != null && bgmSource.clip.name == name)
        {
            bgmSource.Pause();
        }
    }

    public void ResumeBgm(string name)
    {
        InitIfNeeded();
        if (bgmSource.clip != null && bgmSource.clip.name == name && !bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }

    public void StopBgm()
    {
        InitIfNeeded();
        bgmSource.Stop();
        bgmSource.clip = null;
    }

    // Reads the saved volumes (defaults of SoundVolume when none) and applies them.
    public void LoadVolumeAll()
    {
        if (ES3.KeyExists(KeyBgm)) volume.bgm = ES3.Load<float>(KeyBgm);
        if (ES3.KeyExists(KeySe)) volume.se = ES3.Load<float>(KeySe);
        if (ES3.KeyExists(KeyVoice)) volume.voice = ES3.Load<float>(KeyVoice);
        ApplyVolumeAll();
    }

    public void SaveVolumeAll()
    {
        ES3.Save<float>(KeyBgm, volume.bgm);
        ES3.Save<float>(KeySe, volume.se);
        ES3.Save<float>(KeyVoice, volume.voice);
        ApplyVolumeAll();
    }

    void ApplyVolumeAll()
    {
        appliedMute = volume.mute;
        if (m_AudioMixer != null)
        {
            m_AudioMixer.SetFloat("BGMVolume", volume.mute ? -80f : Mathf.Lerp(-80f, 0f, volume.bgm));
            m_AudioMixer.SetFloat("SEVolume", volume.mute ? -80f : Mathf.Lerp(-80f, 0f, volume.se));
            m_AudioMixer.SetFloat("VoiceVolume", volume.mute ? -80f : Mathf.Lerp(-80f, 0f, volume.voice));
        }
        if (bgmSource == null)
        {
            return;
        }
        // Without a mixer the fractions go straight to the sources.
        bgmSource.mute = volume.mute;
        bgmSource.volume = m_AudioMixer != null ? 1f : volume.bgm;
        for (int i = 0; i < seSources.Length; i++)
        {
            seSources[i].mute = volume.mute;
            seSources[i].volume = m_AudioMixer != null ? 1f : volume.se;
        }
        for (int i = 0; i < voiceSources.Length; i++)
        {
            voiceSources[i].mute = volume.mute;
            voiceSources[i].volume = m_AudioMixer != null ? 1f : volume.voice;
        }
    }
}
