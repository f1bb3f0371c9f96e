/*
 * Runs the shop's choice menu. UpdateSentakusiCanvas fills itemsub from a trigger's list, builds
 * one label per entry and opens the menu. Update then watches SystemManager.ChoiceSentakusi for
 * the one-based number of the picked entry. A pick is checked against the character's money and
 * applied by item kind: cafe food placed at the seat, ammunition added to matching inventory
 * slots, a timed charm, or a plain item. On success the price is charged and the shop character
 * says thanks. The menu hides itself and restores camera and controls once
 * SystemManager.isWaitingSentaku reads false.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShoppingSentakuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until this GameObject has been active once;
    /// ShoppingTrigger.ShoppingCanvasShow reaches the menu only through it.
    /// </summary>
    public static ShoppingSentakuManager Instance;

    /// <summary>
    /// Entries of the menu currently shown, in label order; the one-based choice n maps to
    /// itemsub[n - 1].
    /// </summary>
    [SerializeField] public List<ItemSub> itemsub = new List<ItemSub>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Runs only while this GameObject is active, which UpdateSentakusiCanvas arranges when it
    /// opens the menu.
    /// </summary>
    private void Update()
    {
        // Values below 1 mean no pick yet: UpdateSentakusiCanvas stores -1 and the money check
        // below stores 0.
        if (SystemManager.Instance.ChoiceSentakusi >= 1)
        {
            // Converts the one-based choice to a list index, e.g. ChoiceSentakusi 3 reads
            // itemsub[2].
            int i = SystemManager.Instance.ChoiceSentakusi - 1;

            CharacterStatus cs = SystemManager.Instance.m_Character.GetComponent<CharacterStatus>();
            Debug.Log("Shop itemsub[" + i + "]=" + itemsub[i].Name);

            // ƒIƒbƒPŠm’è
            if (cs.Money < itemsub[i].value)
            {
                // A price above the current money rejects the pick before any branch runs, e.g.
                // Money 300 against value 500; nothing is charged or added.
                SystemManager.Instance.MessageAdd(SingletonMonoBehaviour<Localize>.Instance.FindKey("You dont have enough money"));
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("buis");
                // Clearing the choice stops the same rejection from repeating on the next frame;
                // the return also skips the close check for this frame.
                SystemManager.Instance.ChoiceSentakusi = 0;
                return;
            }

            // Set by whichever branch handles the entry; only true leads to the message, the
            // charge and the thank-you.
            bool Buys = false;
            // Cafe entries are recognised by "Cafe_" in name and always count as bought; each
            // matched dish or drink is placed through DeskObjManager at the transform of the seat
            // held by the character's Sit ability.
            if (itemsub[i].name.IndexOf("Cafe_") >= 0)
            {
                Buys = true;
                // Curry and Napori exclude each other, but every later keyword is tested on its
                // own, so a name containing several keywords places one object per match.
                if (itemsub[i].name.IndexOf("Curry") >= 0)
                {
                    DeskObjManager.Instance.GetObj( SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.Curry);
                }
                else if (itemsub[i].name.IndexOf("Napori") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.Napori);
                }
                if (itemsub[i].name.IndexOf("Pizza") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.Pizza);
                }
                if (itemsub[i].name.IndexOf("Hamburg") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.Hamburg);
                }
                if (itemsub[i].name.IndexOf("ShortCake") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.ShortCake);
                }
                if (itemsub[i].name.IndexOf("CheeseCake") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.CheeseCake);
                }
                if (itemsub[i].name.IndexOf("Macaron") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.Macaron);
                }
                if (itemsub[i].name.IndexOf("Cola") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.ColaGlass);
                }
                if (itemsub[i].name.IndexOf("MeronSoda") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.MeronSodaGlass);
                }
                if (itemsub[i].name.IndexOf("OrangeJuice") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.OrangeJuiceGlass);
                }
                if (itemsub[i].name.IndexOf("Coffee") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.CoffeeCup);
                }
                if (itemsub[i].name.IndexOf("Cafelatte") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.CafelatteCup);
                }
                if (itemsub[i].name.IndexOf("Cappuccino") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.CaptinoCup);
                }
                if (itemsub[i].name.IndexOf("Tea") >= 0)
                {
                    DeskObjManager.Instance.GetObj(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().m_SitObject.transform, DeskObjManager.Type.TeaCup);
                }

                // After a cafe purchase, each defender character whose CharacterAI is enabled gets
                // isDefendCharaOrder set; characters with a disabled CharacterAI are left as they
                // are.
                for (var j = 0; j < cs.DefenderChara.Count; j++)
                {
                    if (cs.DefenderChara[j].GetComponent<CharacterAI>().enabled == true)
                    {
                        cs.DefenderChara[j].GetComponent<CharacterAI>().isDefendCharaOrder = true;
                    }
                }
            }
            else if(itemsub[i].name.IndexOf("Bullet") >= 0)
            {
                // Ammunition entries contain "Bullet" in name; the weapon keyword is then read
                // from Name, and the matching Has flag at this player's index must be 0 or more.
                int playerNum = SystemManager.Instance.GetPlayerNum(SystemManager.Instance.m_Character);

                var inventory = SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Inventory>();
                List<Opsive.ThirdPersonController.ItemType> itemTypes = new List<Opsive.ThirdPersonController.ItemType>();
                // Fills itemTypes with the inventory's available item types, which are then
                // matched by their ToString text.
                inventory.GetAvailableItems(ref itemTypes);
                Debug.Log("Shop itemTypes.Count=" + itemTypes.Count);

                // “o˜^—pWeapons‚ÉƒvƒŒƒCƒ„[‚ª‘•”õ‚µ‚Ä‚¢‚éî•ñ‚ğİ’è
                if (itemsub[i].Name.IndexOf("Rocket") >= 0 && SaveGameManager.Instance.HasRocketLauncher[playerNum] >= 0)
                {
                    for (var j = 0; j < itemTypes.Count; j++)
                    {
                        if (itemTypes[j].ToString().IndexOf("Rocket") >= 0)
                        {
                            // Keeps the count read with true and adds Amount to the count read
                            // with false, e.g. counts 12 and 30 with Amount 60 become 12 and 90.
                            // Every matching type is topped up.
                            inventory.SetItemCount(itemTypes[j], inventory.GetItemCount(itemTypes[j], true), inventory.GetItemCount(itemTypes[j], false) + itemsub[i].Amount);
                        }
                    }
                }
                if (itemsub[i].Name.IndexOf("Pistol") >= 0 && SaveGameManager.Instance.HasPistol[playerNum] >= 0)
                {
                    for (var j = 0; j < itemTypes.Count; j++)
                    {
                        if (itemTypes[j].ToString().IndexOf("Pistol") >= 0)
                        {
                            inventory.SetItemCount(itemTypes[j], inventory.GetItemCount(itemTypes[j], true), inventory.GetItemCount(itemTypes[j], false) + itemsub[i].Amount);
                        }
                    }
                }
                if (itemsub[i].Name.IndexOf("Assault") >= 0 && SaveGameManager.Instance.HasAssaultRifle[playerNum] >= 0)
                {
                    for (var j = 0; j < itemTypes.Count; j++)
                    {
                        if (itemTypes[j].ToString().IndexOf("Assault") >= 0)
                        {
                            inventory.SetItemCount(itemTypes[j], inventory.GetItemCount(itemTypes[j], true), inventory.GetItemCount(itemTypes[j], false) + itemsub[i].Amount);
                        }
                    }
                }
                if (itemsub[i].Name.IndexOf("ShotGun") >= 0 && SaveGameManager.Instance.HasShotGun[playerNum] >= 0)
                {
                    for (var j = 0; j < itemTypes.Count; j++)
                    {
                        // The entry keyword is "ShotGun" while the item type text is matched
                        // against "Shotgun"; both must match for a top-up.
                        if (itemTypes[j].ToString().IndexOf("Shotgun") >= 0)
                        {
                            inventory.SetItemCount(itemTypes[j], inventory.GetItemCount(itemTypes[j], true), inventory.GetItemCount(itemTypes[j], false) + itemsub[i].Amount);
                        }
                    }
                }
                if (itemsub[i].Name.IndexOf("Sniper") >= 0 && SaveGameManager.Instance.HasSniperRifle[playerNum] >= 0)
                {
                    for (var j = 0; j < itemTypes.Count; j++)
                    {
                        if (itemTypes[j].ToString().IndexOf("Sniper") >= 0)
                        {
                            inventory.SetItemCount(itemTypes[j], inventory.GetItemCount(itemTypes[j], true), inventory.GetItemCount(itemTypes[j], false) + itemsub[i].Amount);
                        }
                    }
                }

                // Refreshes SaveGameManager's weapon state from the changed inventory.
                SaveGameManager.Instance.CheckHasWeapon(inventory, SystemManager.Instance.GetPlayerNum() );
                // The entry counts as bought even when no item type matched.
                Buys = true;
            }
            else if(itemsub[i].type == ItemSub.Type.Charm)
            {
                // Each matched charm keyword starts its own timed charm with the value 18000; the
                // entry counts as bought either way.
                if (itemsub[i].name.IndexOf("RecoverUp") >= 0)
                {
                    cs.TimeCharmStart(CharacterStatus.CharmType.RecoverUp, 18000);
                }
                if(itemsub[i].name.IndexOf("DamageDown") >= 0)
                {
                    cs.TimeCharmStart(CharacterStatus.CharmType.DamageDown, 18000);
                }
                if (itemsub[i].name.IndexOf("LikabilityUp") >= 0)
                {
                    cs.TimeCharmStart(CharacterStatus.CharmType.LikabilityUp, 18000);
                }
                Buys = true;
            }
            else
            {
                // Other items are bought only if CharacterStatus.AddItem returns true; a false
                // return charges nothing and shows no message.
                Buys = SystemManager.Instance.m_Character.GetComponent<CharacterStatus>().AddItem(itemsub[i]);
            }

            // On success the localized Name is shown with the price on a second line, e.g. "-￥500"
            // for value 500, and then the price is charged.
            if (Buys == true)
            {
                // ©•ª‚Ì‚¨‚©‚ÈŠmUI
                SystemManager.Instance.MessageAdd(SingletonMonoBehaviour<Localize>.Instance.FindKey(itemsub[i].Name) + "\n-￥" + itemsub[i].value);

                // Charges by passing the negated price, e.g. value 500 is passed as -500.
                SystemManager.Instance.MoneyAddPay(-itemsub[i].value, true);

                // The thank-you comes from the ShopCharacter of the trigger the player stands in;
                // m_ShopCharacter is used only when no such trigger or character is set, and
                // nothing is said when both are missing.
                if (SystemManager.Instance.m_ShoppingTrigger != null && SystemManager.Instance.m_ShoppingTrigger.ShopCharacter != null)
                {
                    var chatEvent = SystemManager.Instance.m_ShoppingTrigger.ShopCharacter.GetComponent<ChatEvent>();
                    chatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat(chatEvent.str_Thankyou), 4f);
                }
                else if (SystemManager.Instance.m_ShopCharacter != null)
                {
                    var chatEvent = SystemManager.Instance.m_ShopCharacter.GetComponent<ChatEvent>();
                    chatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat(chatEvent.str_Thankyou), 4f);
                }                
            }
        }

        // Checked on every active frame, including right after a purchase; once isWaitingSentaku
        // reads false the menu hides itself and SentakuClose restores camera and controls.
        if(SystemManager.Instance.isWaitingSentaku == false)
        {
            gameObject.SetActive(false);
            SentakuClose();
        }
    }

    /// <summary>
    /// Opens the menu for a given item list; ShoppingTrigger.ShoppingCanvasShow calls it with the
    /// trigger's own list.
    /// </summary>
    public void UpdateSentakusiCanvas(List<ItemSub> items)
    {
        // The menu keeps its own list, so adding to or removing from the caller's list later does
        // not change the entries shown.
        itemsub.Clear();
        itemsub.AddRange(items);

        SentakusiCommandManager scm = GetComponent<SentakusiCommandManager>();
        List<string> strsentakusi = new List<string>();

        int playerNum = SystemManager.Instance.GetPlayerNum(SystemManager.Instance.m_Character);
        // Refreshes the saved weapon flags first, because the Equip flags read below decide which
        // ammunition is offered.
        SaveGameManager.Instance.CheckHasWeapon(SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Inventory>(), playerNum);

        for (int i = 0; i < itemsub.Count; i++)
        {
            // An ammunition entry for a weapon the player has not equipped gets an empty label
            // instead of being dropped, so label positions keep matching itemsub indices; the
            // keyword is read from name here.
            if(itemsub[i].name.IndexOf("Bullet") >= 0)
            {
                Debug.Log("itemsub[" + i + "].name " + itemsub[i].name + " Name=" + itemsub[i].Name + " SaveGameManager.Instance.EquipRocketLauncher["+playerNum+"] "+ SaveGameManager.Instance.EquipRocketLauncher[playerNum]);
                if (itemsub[i].name.IndexOf("Rocket") >= 0 && SaveGameManager.Instance.EquipRocketLauncher[playerNum] == false)
                {
                    strsentakusi.Add("");
                }
                else if(itemsub[i].name.IndexOf("Pistol") >= 0 && SaveGameManager.Instance.EquipPistol[playerNum] == false)
                {
                    strsentakusi.Add("");
                }
                else if (itemsub[i].name.IndexOf("Assault") >= 0 && SaveGameManager.Instance.EquipAssaultRifle[playerNum] == false)
                {
                    strsentakusi.Add("");
                }
                else if (itemsub[i].name.IndexOf("ShotGun") >= 0 && SaveGameManager.Instance.EquipShotGun[playerNum] == false)
                {
                    strsentakusi.Add("");
                }
                else if (itemsub[i].name.IndexOf("Sniper") >= 0 && SaveGameManager.Instance.EquipSniperRifle[playerNum] == false)
                {
                    strsentakusi.Add("");
                }
                else
                {
                    // The label is the localized Name, a space and the price, e.g. "￥500" after
                    // the name for value 500.
                    strsentakusi.Add(SingletonMonoBehaviour<Localize>.Instance.FindKey(itemsub[i].Name) + " ￥" + itemsub[i].value);
                }
            }
            else
            {
                strsentakusi.Add(SingletonMonoBehaviour<Localize>.Instance.FindKey(itemsub[i].Name) + " ￥" + itemsub[i].value);
            }
        }

        // Stays true when every label is empty, which includes an empty item list.
        bool allEmpty = true;
        for(int i=0; i < strsentakusi.Count; i++)
        {
            if(strsentakusi[i].Length > 0)
            {
                allEmpty = false;
                break;
            }
        }

        // With nothing to offer, the menu is not opened; a sound plays and, when the current
        // trigger has a shop character, that character says a localized shop line.
        if (allEmpty == true)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("buis");
            if (SystemManager.Instance.m_ShoppingTrigger != null && SystemManager.Instance.m_ShoppingTrigger.ShopCharacter != null)
            {
                var chatEvent = SystemManager.Instance.m_ShoppingTrigger.ShopCharacter.GetComponent<ChatEvent>();
                chatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindShop("装填できる武器を持ってないぞ。"), 5f);
            }
        }
        else
        {
            scm.SetText("", strsentakusi.ToArray());

            // Activating the object starts Update; resetting ChoiceSentakusi to -1 keeps a
            // leftover choice from being applied to the new list, and the operation canvas stays
            // hidden until SentakuClose.
            gameObject.SetActive(true);
            SystemManager.Instance.ChoiceSentakusi = -1;
            SystemManager.Instance.isWaitingSentaku = true;
            SystemManager.Instance.SousaCanvasActive(false);
        }
    }

    /// <summary>
    /// Undoes the SousaCanvasActive(false) made when the menu opened and resets the camera.
    /// </summary>
    void SentakuClose()
    {
        SystemManager.Instance.CameraReset();
        SystemManager.Instance.SousaCanvasActive(true);
    }
}
