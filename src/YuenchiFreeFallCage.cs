/*
 * An empty component with no fields or methods.
 */
using UnityEngine;
using RootMotion.FinalIK;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Wrappers;

public class YuenchiFreeFallCage : MonoBehaviour {

}
