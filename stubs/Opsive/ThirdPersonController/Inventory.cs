// Stand-in for the Opsive Third Person Controller kit's Inventory: item counts per ItemType (loaded and unloaded) and the equipped item.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    /// <summary>
    /// Starts empty in this stub; the kit's Inventory also gives the character its default loadout
    /// when it starts.
    /// </summary>
    public class Inventory : MonoBehaviour
    {
        private class Entry
        {
            public int Loaded;
            public int Unloaded;
        }

        [NonSerialized] private Dictionary<ItemType, Entry> m_Entries;
        [NonSerialized] private List<ItemType> m_Order;
        private int m_EntriesOwner;
        private Item m_CurrentItem;

        // A copy made by Instantiate gets its own counts (its instance id differs from the owner's).
        private void EnsureOwned()
        {
            if (m_Entries == null || m_EntriesOwner != GetInstanceID())
            {
                m_Entries = new Dictionary<ItemType, Entry>();
                m_Order = new List<ItemType>();
                m_EntriesOwner = GetInstanceID();
                m_CurrentItem = null;
            }
        }

        private Dictionary<ItemType, Entry> Entries
        {
            get { EnsureOwned(); return m_Entries; }
        }

        private Entry GetEntry(ItemType itemType, bool create)
        {
            if (itemType == null)
            {
                return null;
            }
            if (!Entries.TryGetValue(itemType, out var entry) && create)
            {
                entry = new Entry();
                m_Entries[itemType] = entry;
                m_Order.Add(itemType);
            }
            return entry;
        }

        private Item FindItem(ItemType itemType)
        {
            foreach (var item in GetComponentsInChildren<Item>(true))
            {
                if (item.ItemType == itemType)
                {
                    return item;
                }
            }
            return null;
        }

        private ItemType FindItemType(int itemTypeID)
        {
            foreach (var type in Entries.Keys)
            {
                if (type != null && type.ID == itemTypeID)
                {
                    return type;
                }
            }
            foreach (var item in GetComponentsInChildren<Item>(true))
            {
                if (item.ItemType != null && item.ItemType.ID == itemTypeID)
                {
                    return item.ItemType;
                }
            }
            return ItemType.Find(itemTypeID);
        }

        // Every item type the character holds, in the order they were first picked up.
        public void GetAvailableItems(ref List<ItemType> itemTypes)
        {
            if (itemTypes == null)
            {
                itemTypes = new List<ItemType>();
            }
            itemTypes.Clear();
            EnsureOwned();
            foreach (var type in m_Order)
            {
                if (type != null)
                {
                    itemTypes.Add(type);
                }
            }
        }

        public int GetItemCount(ItemType itemType)
        {
            return GetItemCount(itemType, true);
        }

        public int GetItemCount(ItemType itemType, bool loadedCount)
        {
            var entry = GetEntry(itemType, false);
            if (entry == null)
            {
                return 0;
            }
            return loadedCount ? entry.Loaded : entry.Unloaded;
        }

        public void SetItemCount(ItemType itemType, int loadedCount, int unloadedCount)
        {
            var entry = GetEntry(itemType, true);
            if (entry == null)
            {
                return;
            }
            entry.Loaded = Mathf.Max(0, loadedCount);
            entry.Unloaded = Mathf.Max(0, unloadedCount);
            EventHandler.ExecuteEvent<ItemType>(gameObject, "OnInventoryItemCountChange", itemType);
        }

        // Consumables (ammo) go to the unloaded count, other items to the loaded count.
        public bool PickupItem(int itemTypeID, int amount, bool equip, bool immediatePickup)
        {
            var itemType = FindItemType(itemTypeID);
            if (itemType == null)
            {
                return false;
            }
            var entry = GetEntry(itemType, true);
            if (itemType is ConsumableItemType)
            {
                entry.Unloaded += Mathf.Max(0, amount);
            }
            else
            {
                entry.Loaded += Mathf.Max(0, amount);
            }
            EventHandler.ExecuteEvent<ItemType>(gameObject, "OnInventoryPickupItem", itemType);
            if (equip && itemType is PrimaryItemType primary)
            {
                EquipItem(primary);
            }
            return true;
        }

        public Item GetCurrentItem(Type itemType)
        {
            EnsureOwned();
            if (m_CurrentItem == null || m_CurrentItem.ItemType == null)
            {
                return null;
            }
            return itemType == null || itemType.IsInstanceOfType(m_CurrentItem.ItemType) ? m_CurrentItem : null;
        }

        public bool EquipItem(PrimaryItemType itemType)
        {
            if (itemType == null || GetEntry(itemType, false) == null)
            {
                return false;
            }
            var item = FindItem(itemType);
            if (item == null)
            {
                return false;
            }
            if (m_CurrentItem != null && m_CurrentItem != item)
            {
                m_CurrentItem.gameObject.SetActive(false);
            }
            m_CurrentItem = item;
            item.gameObject.SetActive(true);
            EventHandler.ExecuteEvent<Item>(gameObject, "OnInventoryPrimaryItemChange", item);
            return true;
        }

        // The item is put away but stays current, so GetCurrentItem still names it and EquipItem takes it out again.
        public void UnequipCurrentItem()
        {
            EnsureOwned();
            if (m_CurrentItem == null)
            {
                return;
            }
            m_CurrentItem.gameObject.SetActive(false);
            EventHandler.ExecuteEvent<Item>(gameObject, "OnInventoryPrimaryItemChange", null);
        }
    }
}
