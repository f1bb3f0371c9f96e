/*
 * Swaps weapon materials between a shared pink material and per-type materials. It works on three
 * groups: the weapons currently found under the player's hand transform, plus the serialized
 * pickup and spawned weapon lists. SetWeaponPink paints every weapon in the three groups pink.
 * ResetWeaponColor picks each weapon's material by substrings of its object name. Both methods
 * rebuild the player's weapon list first, so the weapons the player holds at the moment of the
 * call are covered.
 */
using Opsive.ThirdPersonController;
using System.Collections.Generic;
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
    public static MaterialManager Instance;

    public Material WeaponRocketLauncher;

    public Material WeaponPistol;

    public Material WeaponAssaultRifle;

    public Material WeaponSniperRifle;

    public Material WeaponShotGun;

    public Material WeaponPink;

    /// <summary>
    /// Rebuilt by GetPlayerWeapons on every call, so it never holds weapons from an earlier call.
    /// </summary>
    private List<GameObject> Weapons = new List<GameObject>();

    /// <summary>
    /// Set in the Inspector, and never rebuilt at runtime in the code here.
    /// </summary>
    [SerializeField]
    private List<GameObject> PickupWeapons = new List<GameObject>();

    [SerializeField]
    private List<GameObject> SpawnedWeapons = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Clears Weapons, then fills it from every ShootableWeapon under the current character's
    /// HandRtrm. Returns true only if at least one is found.
    /// </summary>
    private bool GetPlayerWeapons()
    {
        Weapons.Clear();

        // The true argument includes inactive children, so weapons that are currently hidden are
        // also recoloured.
        var heldWeapons = SystemManager.Instance.m_Character.GetComponent<CharacterStatus>().HandRtrm.GetComponentsInChildren<ShootableWeapon>(true);
        bool found = false;
        for (int i = 0; i < heldWeapons.GetLength(0); i++)
        {
            Weapons.Add(heldWeapons[i].gameObject);
            found = true;
        }

        return found;
    }

    //武器をピンク色へ
    public void SetWeaponPink()
    {
        Debug.Log("SetWeaponPink() 武器マテリアルピンク" + SystemManager.Instance.m_Character.name);

        // The result is only logged; the loop below simply runs zero times when the player holds
        // no weapon.
        bool found = GetPlayerWeapons();
        Debug.Log("SetWeaponPink() 武器=" + found);
        for (int i = 0; i < Weapons.Count; i++)
        {
            // Each weapon's GameObject must have a Renderer on the same object, since GetComponent
            // is used without a null check.
            Weapons[i].GetComponent<Renderer>().material = WeaponPink;
            Debug.Log("SetWeaponPink() Weapons[" + i + "].GetComponent<Renderer>()=" + Weapons[i].name + "  Render" + Weapons[i].GetComponent<Renderer>());
        }
        for (int i = 0; i < PickupWeapons.Count; i++)
        {
            PickupWeapons[i].GetComponent<Renderer>().material = WeaponPink;
        }
        for (int i = 0; i < SpawnedWeapons.Count; i++)
        {
            SpawnedWeapons[i].GetComponent<Renderer>().material = WeaponPink;
        }
    }

    //武器のマテリアルを名前に応じて元に戻す
    public void ResetWeaponColor()
    {
        Debug.Log("ResetWeaponColor() 武器マテリアルリセット");
        GetPlayerWeapons();
        for (int i = 0; i < Weapons.Count; i++)
        {
            if (Weapons[i].name.IndexOf("Rocket") >= 0)
            {
                Weapons[i].GetComponent<Renderer>().material = WeaponRocketLauncher;
            }
            if (Weapons[i].name.IndexOf("Pistol") >= 0)
            {
                Weapons[i].GetComponent<Renderer>().material = WeaponPistol;
            }
            if (Weapons[i].name.IndexOf("Assault") >= 0)
            {
                Weapons[i].GetComponent<Renderer>().material = WeaponAssaultRifle;
            }
            if (Weapons[i].name.IndexOf("Sniper") >= 0)
            {
                Weapons[i].GetComponent<Renderer>().material = WeaponSniperRifle;
            }
            if (Weapons[i].name.IndexOf("Shot") >= 0)
            {
                Weapons[i].GetComponent<Renderer>().material = WeaponShotGun;
            }
        }
        // Pickup weapons follow the same name rules as the player's weapons.
        for (int i = 0; i < PickupWeapons.Count; i++)
        {
            if (PickupWeapons[i].name.IndexOf("Rocket") >= 0)
            {
                PickupWeapons[i].GetComponent<Renderer>().material = WeaponRocketLauncher;
            }
            if (PickupWeapons[i].name.IndexOf("Pistol") >= 0)
            {
                PickupWeapons[i].GetComponent<Renderer>().material = WeaponPistol;
            }
            if (PickupWeapons[i].name.IndexOf("Assault") >= 0)
            {
                PickupWeapons[i].GetComponent<Renderer>().material = WeaponAssaultRifle;
            }
            if (PickupWeapons[i].name.IndexOf("Sniper") >= 0)
            {
                PickupWeapons[i].GetComponent<Renderer>().material = WeaponSniperRifle;
            }
            if (PickupWeapons[i].name.IndexOf("Shot") >= 0)
            {
                PickupWeapons[i].GetComponent<Renderer>().material = WeaponShotGun;
            }
        }
        // Spawned weapons follow the same name rules as well.
        for (int i = 0; i < SpawnedWeapons.Count; i++)
        {
            if (SpawnedWeapons[i].name.IndexOf("Rocket") >= 0)
            {
                SpawnedWeapons[i].GetComponent<Renderer>().material = WeaponRocketLauncher;
            }
            if (SpawnedWeapons[i].name.IndexOf("Pistol") >= 0)
            {
                SpawnedWeapons[i].GetComponent<Renderer>().material = WeaponPistol;
            }
            if (SpawnedWeapons[i].name.IndexOf("Assault") >= 0)
            {
                SpawnedWeapons[i].GetComponent<Renderer>().material = WeaponAssaultRifle;
            }
            if (SpawnedWeapons[i].name.IndexOf("Sniper") >= 0)
            {
                SpawnedWeapons[i].GetComponent<Renderer>().material = WeaponSniperRifle;
            }
            if (SpawnedWeapons[i].name.IndexOf("Shot") >= 0)
            {
                SpawnedWeapons[i].GetComponent<Renderer>().material = WeaponShotGun;
            }
        }
    }
}
