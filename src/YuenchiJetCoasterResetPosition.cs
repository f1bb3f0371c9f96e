/*
 * Empty Start and Update; the component has no behaviour.
 */
using UnityEngine;

public class YuenchiJetCoasterResetPosition : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
