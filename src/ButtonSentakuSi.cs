/*
 * Button handler that stores the pressed choice number in SystemManager.ChoiceSentakusi.
 */
using UnityEngine;

//-- Odin --//
using Sirenix.OdinInspector;

public class ButtonSentakuSi : MonoBehaviour {

	public void OnSentakuPress( int Sentaku ){
		SystemManager.Instance.ChoiceSentakusi = Sentaku;
	}
}
