/*
 * Holds weapon and ammo item types in a static instance. Three seconds after Start, it turns on
 * WeaponTest only if the character name in SystemManager matches one fixed string.
 */
using UnityEngine;
using Opsive.ThirdPersonController;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager Instance;

    public ItemType Pistol;
    public ItemType Shotgun;
    public ItemType AssaultRifle;
    public ItemType SniperRifle;
    public ItemType RocketLauncher;
    public ItemType Katana;

    public ItemType SlingShot;
    public ItemType PistolBullet;

    public ItemType ShotgunBullet;

    public ItemType AssaultRifleBullet;

    public ItemType SniperRifleBullet;

    public ItemType RocketLauncherBullet;

    public GameObject WeaponTest;

    private bool Loaded = false;

    private void Awake()
    {
        // Each Awake overwrites Instance, so the last instance to wake is the one other code
        // reaches.
        Instance = this;
    }
    private void Start()
    {
        // Invoke finds the method by this name string, so renaming MakeWeaponTeest needs this
        // string changed too.
        Invoke("MakeWeaponTeest", 3);
    }
    private void MakeWeaponTeest()
    {
        if (SystemManager.Instance.m_CharacterStatus.Name == "デバッグモード")
        {
            WeaponTest.SetActive(true);
        }
    }
}
