using UnityEngine;

/// <summary>
/// A shop item asset: Name is the localize key shown in lists, value the price, Amount the count
/// it gives (rounds of ammo). Shops route a purchase by the asset's object name ("Cafe_",
/// "Bullet") and by type (Charm); other items go to CharacterStatus.items.
/// </summary>
[CreateAssetMenu(menuName = "Item/ItemSub")]
public class ItemSub : ScriptableObject
{
    public enum Type
    {
        Charm,
        Food,
        Bullet,
        Item
    }

    public string Name = string.Empty;
    public int value;
    public int Amount = 1;
    public Type type = Type.Item;
}
