/*
 * Picks a replacement line for ChatEvent.Aisatu from the game time or from the name of the object
 * that came near. It returns null when nothing applies, and ChatEvent then uses its normal line.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Jobs;

[DisallowMultipleComponent]
public class ChatChange : MonoBehaviour {

	public bool ForCatAtSchool;
	public bool ForChildAtSchool;
	public bool ForCat;
	public bool ForChild;
	public bool ForTime;					//特定時間以降に、挨拶変化

	[SerializeField]
	string strAisatuForCat = string.Empty;
	[SerializeField]
	string strAisatuForChild = string.Empty;

	/// <summary>
	/// Parallel to strChangeTimeAisatu, index for index, and read from the end, so it is expected
	/// in ascending order.
	/// </summary>
	[SerializeField]
	int[] ChangeTime;						// 挨拶変化時間
	[SerializeField]
	string[] strChangeTimeAisatu;
	
	ChatEvent m_ChatEvent;


	private void Awake()
	{
		m_ChatEvent = this.GetComponent<ChatEvent>();
	}
	/// <summary>
	/// Time rules come first, then the Child name rule, then the nekoS name rule; the first match
	/// wins.
	/// </summary>
	public string CheckChange(Collider col)
	{
		if (ForTime)
		{
			// With ChangeTime {8, 17}, GameTime 18 returns entry 1, GameTime 10 returns entry 0,
			// and GameTime 5 matches none and goes on to the name rules.
			for (int i= ChangeTime.GetLength(0)-1;i>=0;i--)
			{
				if (SystemManager.Instance.GameTime > ChangeTime[i])
				{
					return strChangeTimeAisatu[i];
				}
			}
		}
		if (ForChild)
		{
			if (col.gameObject.name.IndexOf("Child") >= 0)
			{
				return strAisatuForChild;
			}
		}
		if (ForCat)
		{
			if (col.gameObject.name.IndexOf("nekoS") >= 0)
			{
				return strAisatuForCat;
			}
		}
		return null;
	}
}
