/*
 * Each test loads the "Game" scene through SaveScene, changes the objects it exposes, and then
 * checks one of two things: the ES3 keys the save button writes, or the state a second load
 * restores. PlayAndSave is shared by the first two tests. It sets values on both characters, the
 * inventory, the settings and the managers, presses save, and steps one frame so the write lands.
 * Statics that outlive scenes are reset before and after each test, because xUnit builds a fresh
 * instance per test and disposes it afterwards.
 */
using System;
using System.Collections.Generic;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Saving and loading the game in the scene "Game" that SaveScene builds.</summary>
public class SaveLoadTests : TestScene, IDisposable
{
    /// <summary>
    /// This is the message expected when the player owns no gun; it is compared verbatim, so it
    /// must match the game's text character for character.
    /// </summary>
    const string Hint = "想要获得武器就去【山口组】吧！  [菜单]→[场景传送]";

    public SaveLoadTests() { ResetStatics(); }

    /// <summary>
    /// Resets the statics after the test as well, then calls the base class's Dispose, so device
    /// and distance values set by one case cannot leak into the next.
    /// </summary>
    void IDisposable.Dispose()
    {
        ResetStatics();
        Dispose();
    }

    // What lives outside scenes: the device and the draw distance, as at the start of the app.
    static void ResetStatics()
    {
        SystemInfo.deviceModel = "PC";
        SystemInfo.systemMemorySize = 8192;
        SystemManager.DisplayDistance = 140f;
    }

    // Plays a little (money, strength, an item, a pistol with ammo, the settings buttons and toggles,
    // a day, an unlock, money and a pickup taken, a trophy) and presses the save button.
    static SaveScene PlayAndSave()
    {
        SaveScene s = new SaveScene();
        SceneManager.LoadScene("Game");
        // Steps two frames so the freshly built objects have started before the test edits them.
        Engine.Step(2);
        CharacterStatus boy = s.Charas[0].GetComponent<CharacterStatus>();
        boy.Name = "Ken";
        boy.Money = 1234;
        boy.AddArmStrength(7f, false);
        Assert.True(boy.AddItem(s.Charm));
        s.Charas[1].GetComponent<CharacterStatus>().Money = 50;
        Inventory inv = s.Charas[0].GetComponent<Inventory>();
        inv.PickupItem(s.Pistol.ID, 1, false, true);
        inv.PickupItem(s.PistolBullet.ID, 12, false, true);
        // Raises the draw distance from the 140 that ResetStatics set; the first test expects 210
        // in the save.
        s.SaveButton.OnClick_FarAway();
        StudentManager.Instance.NumberOfStudents = StudentManager.HowMany.Few;
        s.Settings.LookJoyStickToggle.isOn = true;
        // Two presses of 0.1 on the X speed must show 0.34, while the Y speed is left alone and is
        // expected to save as 0.1.
        s.SaveButton.Button_CameraXSpeedSet(0.1f);
        s.SaveButton.Button_CameraXSpeedSet(0.1f);
        Assert.Equal("0.34", s.Settings.CameraSpeedX.text);
        s.Settings.FriendlyFireToggle.isOn = s.Settings.EventNoticeToggle.isOn = s.Settings.WeaponColorChangeToggle.isOn = s.CarInsult.isOn = false;
        // Index 2 is the only unlock the test sets; indexes 0 and 1 are expected to be saved as
        // true anyway.
        SaveGameManager.Instance.Unlock_Chara[2] = true;
        s.Sys.day = 5;
        // Deactivating money 1 and pickup 2 marks them as taken, and the save records true flags
        // at those indexes.
        s.Moneys[1].SetActive(false);
        s.Pickups[2].SetActive(false);
        TrophyManager.Instance.trophys[0].Clear = true;

        // The write is deferred: right after the click the banner shows its first text and no
        // "Saved" key exists yet, and one Engine.Step later the data is written and the banner
        // changes.
        s.SaveButton.ButtonSave1Game();
        Assert.True(s.Banner.gameObject.activeInHierarchy);
        Assert.Equal("セーブ中", s.Banner.text);
        Assert.False(ES3.KeyExists("Saved"));
        Engine.Step();
        Assert.Equal("セーブ完了", s.Banner.text);
        return s;
    }

    [Fact]
    public void SaveButtonWritesStatusesItemsWeaponsSettingsDayUnlocksPickupsAndTrophies()
    {
        SaveScene s = PlayAndSave();

        // Slot 0 is saved and slot 1 is not. The status list holds the IDs 1 and 2 that SaveScene
        // gives the boy and girl, and those IDs also number the CharacterStatus keys, while the
        // weapon keys use the character index 0.
        Assert.Equal(new[] { true, false }, ES3.Load<bool[]>("Saved"));
        Assert.Equal(new[] { 1, 2 }, ES3.Load<int[]>("SavedStatus_Slot0"));
        CharacterStatus boy = ES3.Load<CharacterStatus>("CharacterStatus1_Slot0");
        Assert.Equal(("Ken", 1234, 7f), (boy.Name, boy.Money, boy.ArmStrength));
        Assert.Equal(50, ES3.Load<CharacterStatus>("CharacterStatus2_Slot0").Money);
        Assert.Equal("お守り", Assert.Single(ES3.Load<List<ItemSub>>("CharacterStatus_items1_Slot0")).Name);
        Assert.Empty(ES3.Load<List<ItemSub>>("CharacterStatus_items2_Slot0"));
        // 12 is the bullet count picked up, and -1 marks a gun the character never got.
        Assert.Equal(12, ES3.Load<int>("HasPistol_Chara0_Slot0"));
        Assert.Equal(-1, ES3.Load<int>("HasShotGun_Chara0_Slot0"));
        Assert.Equal(210f, ES3.Load<float>("DisplayDistance_Slot0"));
        Assert.Equal(StudentManager.HowMany.Few, ES3.Load<StudentManager.HowMany>("NumberOfStudents_Slot0"));
        Assert.True(ES3.Load<bool>("CF2_LookJoyStickON_Slot0"));
        Assert.Equal((0.34f, 0.1f), (ES3.Load<float>("CameraSpeedX_Slot0"), ES3.Load<float>("CameraSpeedY_Slot0")));
        Assert.False(ES3.Load<bool>("FriendlyFire_Slot0") || ES3.Load<bool>("EventNotice_Slot0") || ES3.Load<bool>("WeaponColorChange_Slot0") || ES3.Load<bool>("CarInsult_Slot0"));
        Assert.Equal(5, ES3.Load<int>("day_Slot0"));
        Assert.Equal(new[] { true, true, true, false, false, false }, ES3.Load<bool[]>("Unlock_Chara_Slot0"));
        Assert.Equal(new[] { false, true, false }, ES3.Load<bool[]>("MoneyFlag_Slot0"));
        Assert.Equal(new[] { false, false, true }, ES3.Load<bool[]>("IGetFlag_Slot0"));
        Trophy[] trophies = ES3.Load<Trophy[]>("trophys_Slot0");
        Assert.True(trophies[0].Clear && !trophies[1].Clear);
        // The banner hides again within a second of saving.
        Engine.StepSeconds(1f);
        Assert.False(s.Banner.gameObject.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoadingRestoresTheSaveIntoANewScene()
    {
        SaveScene s = PlayAndSave();
        GameObject oldBoy = s.Charas[0];
        SystemManager.DisplayDistance = 140f;   // as when the app starts again
        // Tells the next scene load to restore slot data instead of starting fresh.
        LoadGameManager.Instance.LoadFlag = true;
        SceneManager.LoadScene("Game");
        // Unity's overloaded == reports the destroyed old body as null, which shows that the load
        // rebuilt the scene and that SaveScene now points at the new objects.
        Assert.True(oldBoy == null && s.Charas[0] != null);
        Engine.Step();
        SaveGameManager.Instance.LoadHasWeapon(0);   // as CharaMakeDummy does for the player's new body
        // 1.5 seconds runs past the one-second delay after which the theory below sees the gunless
        // hint, so its absence here means something.
        Engine.StepSeconds(1.5f);

        CharacterStatus boy = s.Charas[0].GetComponent<CharacterStatus>();
        Assert.Equal(("Ken", 1234, 7f), (boy.Name, boy.Money, boy.ArmStrength));
        Assert.Equal(50, s.Charas[1].GetComponent<CharacterStatus>().Money);
        Assert.Equal("お守り", Assert.Single(boy.items).Name);
        // The loaded charm is a new deserialized object, not the asset instance that was saved.
        Assert.NotSame(s.Charm, boy.items[0]);
        Inventory inv = s.Charas[0].GetComponent<Inventory>();
        Assert.True(inv.GetItemCount(s.Pistol) > 0);
        Assert.Equal(12, inv.GetItemCount(s.PistolBullet, false));
        Assert.Equal("210m", s.Settings.farCliptext.text);
        Assert.Equal(210f, Camera.main.farClipPlane);
        Assert.Equal(StudentManager.HowMany.Few, StudentManager.Instance.NumberOfStudents);
        Assert.True(s.Settings.LookJoyStickToggle.isOn && s.Sys.CF2_LookJoyStick.activeSelf);
        Assert.Equal(("0.34", "0.1"), (s.Settings.CameraSpeedX.text, s.Settings.CameraSpeedY.text));
        Assert.False(s.Settings.FriendlyFireToggle.isOn || s.Settings.EventNoticeToggle.isOn || s.CarInsult.isOn);
        Assert.True(s.Settings.WeaponColorChangeToggle.isOn);   // forced on except on iPhone
        Assert.Equal(5, s.Sys.day);
        Assert.True(SaveGameManager.Instance.Unlock_Chara[2]);
        // Money 1 and pickup 2, taken before saving, stay inactive after loading.
        Assert.Equal(new[] { true, false, true }, Array.ConvertAll(s.Moneys, m => m.activeSelf));
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(s.Pickups, m => m.activeSelf));
        Assert.True(TrophyManager.Instance.MissionCheck(Trophy.ID.Event_Ga));
        Assert.False(TrophyManager.Instance.MissionCheck(Trophy.ID.Car230kmh));
        Assert.True(s.Clerk.activeSelf);   // a gun is owned: the weapon shop is open and no hint shows
        Assert.False(s.Sys.MessageWindow.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The phone model, and 2048 MB of memory, count as low spec while 2049 MB does not; low spec
    /// gives 100 m and VeryLittle students, otherwise 140 m and Many.
    /// </summary>
    [Theory]
    [InlineData("SHARP SH-01H", 8192, true)]
    [InlineData("PC", 2048, true)]
    [InlineData("PC", 2049, false)]
    public void LowSpecDevicesSeeLessAndTheGunlessAreSentToTheYakuza(string model, int memoryMB, bool low)
    {
        SystemInfo.deviceModel = model;
        SystemInfo.systemMemorySize = memoryMB;
        SaveScene s = new SaveScene();
        SceneManager.LoadScene("Game");
        Engine.Step();

        Assert.Equal(low ? "100m" : "140m", s.Settings.farCliptext.text);
        Assert.Equal(low ? 100f : 140f, Camera.main.farClipPlane);
        Assert.Equal(low ? StudentManager.HowMany.VeryLittle : StudentManager.HowMany.Many, StudentManager.Instance.NumberOfStudents);
        Assert.False(s.Sys.MessageWindow.activeSelf);
        // The hint only appears after a second of play, and the last clerk stays inactive because
        // no gun is owned.
        Engine.StepSeconds(1f);
        Assert.True(s.Sys.MessageWindow.activeSelf);
        Assert.Equal(Hint, s.Sys.MessageText.text);
        Assert.False(s.Clerk.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
