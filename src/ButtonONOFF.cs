/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

//-- Odin --//
using Sirenix.OdinInspector;

public class ButtonONOFF : MonoBehaviour {

}
