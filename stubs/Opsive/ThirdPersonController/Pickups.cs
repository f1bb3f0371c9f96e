// Stand-in for the Opsive Third Person Controller kit's pickups: ItemPickup (item types and amounts handed to an Inventory) and HealthPickup.
using System.Collections.Generic;
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    [System.Serializable]
    public class ItemAmount
    {
        public ItemType ItemType;
        public int Amount = 1;

        public ItemAmount() { }
    }

    public class ItemPickup : MonoBehaviour
    {
        [SerializeField] protected List<ItemAmount> m_ItemList = new List<ItemAmount>();
        [SerializeField] protected bool m_PickupOnTriggerEnter = true;

        public List<ItemAmount> ItemList { get { return m_ItemList; } set { m_ItemList = value; } }

        // Sets the amount every entry of this pickup hands over.
        public void SetAmount(int amount)
        {
            foreach (var entry in m_ItemList)
            {
                if (entry != null)
                {
                    entry.Amount = amount;
                }
            }
        }

        public bool PickupItems(Inventory inventory)
        {
            if (inventory == null)
            {
                return false;
            }
            foreach (var entry in m_ItemList)
            {
                if (entry != null && entry.ItemType != null)
                {
                    inventory.PickupItem(entry.ItemType.ID, entry.Amount, false, true);
                }
            }
            gameObject.SetActive(false);
            return true;
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (m_PickupOnTriggerEnter && !other.isTrigger)
            {
                PickupItems(other.GetComponentInParent<Inventory>());
            }
        }
    }

    public class HealthPickup : MonoBehaviour
    {
        [SerializeField] protected float m_HealAmount = 20f;

        protected virtual void OnTriggerEnter(Collider other)
        {
            var health = other.GetComponentInParent<Health>();
            if (health != null && !other.isTrigger && health.IsAlive())
            {
                health.Heal(m_HealAmount);
                gameObject.SetActive(false);
            }
        }
    }
}
