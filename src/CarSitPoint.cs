/*
 * Holds the seat Transforms a character mounts to: left, right, and right-side variants for
 * particular characters. Awake falls back to this object's own transform when no mount parent is
 * set.
 */
using UnityEngine;

using Opsive.ThirdPersonController.Abilities;

public class CarSitPoint : MonoBehaviour
{
    [SerializeField, Tooltip("キャラが右側に乗れるTransformへの参照 A reference to the Transform where the character can mount on the right side")] public Transform m_SitPosL;
    [SerializeField, Tooltip("キャラが左側に乗れるTransformへの参照 A reference to the Transform where the character can mount on the left side")] public Transform m_SitPosR;
    public Transform m_SitPosR_Girl;
    public Transform m_SitPosR_Child;
    public Transform m_SitPosR_CatButler;

    [SerializeField, Tooltip("キャラが乗れるTransformへの参照 A reference to the Transform where the character should mount to")]
    private Transform m_MountParent;

    private void Awake()
    {
        // Inspector value wins; otherwise the mount parent is this object itself.
        if (m_MountParent == null)
        {
            m_MountParent = transform;
        }
    }

    public void SetPosLHeight(Sit mSit)
    {
    }
}
