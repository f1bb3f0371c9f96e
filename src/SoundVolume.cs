/*
 * Serializable volume settings; Reset restores bgm 0.7, se and voice 1, unmuted.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolume
{
	public float bgm = 0.7f;

	public float se = 1f;

	public float voice = 1f;

	public bool mute = false;

	public void Reset()
	{
		bgm = 0.7f;
		se = 1f;
		voice = 1f;
		mute = false;
	}
}
