/*
 * Empty subclass; attaching it makes Unity also add the wrapper CameraHandler and CameraMonitor.
 */
namespace Opsive.ThirdPersonController.Wrappers
{
    using UnityEngine;

    [RequireComponent(typeof(CameraHandler))]
    [RequireComponent(typeof(CameraMonitor))]
    public class CameraController : Opsive.ThirdPersonController.CameraController
    {
    }
}
