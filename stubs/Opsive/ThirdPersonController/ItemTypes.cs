// Stand-in for the Opsive Third Person Controller kit's item types: assets with an ID, looked up by ID when an item is picked up.
using System.Collections.Generic;
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class ItemType : ScriptableObject
    {
        private static int s_NextID = 1000;
        private static readonly Dictionary<int, ItemType> s_ByID = new Dictionary<int, ItemType>();

        [SerializeField] protected int m_ID;

        public ItemType()
        {
            m_ID = s_NextID++;
            s_ByID[m_ID] = this;
        }

        public int ID
        {
            get { return m_ID; }
            set
            {
                if (s_ByID.TryGetValue(m_ID, out var old) && ReferenceEquals(old, this))
                {
                    s_ByID.Remove(m_ID);
                }
                m_ID = value;
                s_ByID[m_ID] = this;
            }
        }

        // The live item type with this ID, or null.
        public static ItemType Find(int id)
        {
            if (s_ByID.TryGetValue(id, out var type) && type != null && type.m_ID == id)
            {
                return type;
            }
            // The ID may have been written straight into the serialized field.
            foreach (var candidate in s_ByID.Values)
            {
                if (candidate != null && candidate.m_ID == id)
                {
                    return candidate;
                }
            }
            return null;
        }
    }

    public class PrimaryItemType : ItemType { }
    public class SecondaryItemType : ItemType { }
    public class ConsumableItemType : ItemType { }
    public class DualWieldItemType : ItemType { }
}
