// Stand-in for the Opsive Third Person Controller kit's items: Item components (weapons and other held items) and their extensions.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class Item : MonoBehaviour
    {
        [SerializeField] protected ItemType m_ItemType;

        public ItemType ItemType { get { return m_ItemType; } set { m_ItemType = value; } }
    }

    public class StaticItem : Item { }
    /// <summary>
    /// Empty in this stub, so it never fires, unlike the kit's ShootableWeapon.
    /// </summary>
    public class ShootableWeapon : Item { }
    public class MeleeWeapon : Item { }
    public class ThrowableItem : Item { }
    public class MagicItem : Item { }

    public class ItemExtension : MonoBehaviour { }
    public class WeaponExtension : ItemExtension { }
    public class ShootableWeaponExtension : WeaponExtension { }
    public class MeleeWeaponExtension : WeaponExtension { }

    public class MeleeWeaponHitbox : MonoBehaviour { }
    public class MagicItemParticle : MonoBehaviour { }
    public class ItemColliderPositioner : MonoBehaviour { }
    public class ItemPlacement : MonoBehaviour { }
    public class LaserSight : MonoBehaviour { }
    public class MuzzleFlash : MonoBehaviour { }
    public class Shell : MonoBehaviour { }
    public class Tracer : MonoBehaviour { }
    public class Shield : MonoBehaviour { }
}
