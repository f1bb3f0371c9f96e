/*
 * Slider callbacks that turn a 0–1 slider value into a mixer volume in decibels and store the raw
 * value in the sound manager's volume settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSetting : MonoBehaviour
{
	void Start()
	{
	}

	public void OnSlideBGM(float vl)
	{
		// Lerp clamps vl to 0–1 and scales linearly in dB, so 0 gives -80, 0.5 gives -40 and 1
		// gives 0.
		SingletonMonoBehaviour<SoundManager>.Instance.m_AudioMixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, vl));
		SingletonMonoBehaviour<SoundManager>.Instance.volume.bgm = vl;
	}

	public void OnSlideSE(float vl)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.m_AudioMixer.SetFloat("SEVolume", Mathf.Lerp(-80f, 0f, vl));
		SingletonMonoBehaviour<SoundManager>.Instance.volume.se = vl;
	}

	public void OnSlideVoice(float vl)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.m_AudioMixer.SetFloat("VoiceVolume", Mathf.Lerp(-80f, 0f, vl));
		SingletonMonoBehaviour<SoundManager>.Instance.volume.voice = vl;
	}
}
