/*
 * Keeps the settings UI in step with stored values and exposes the last-awakened instance through
 * the static Instance. The setter methods only write toggle states or label text. Redraw reads
 * four values from SaveGameManager.Instance and passes them through those setters. SetFarClip
 * changes the main camera, and other methods hand work to CytarenSdk and MaterialManager.
 */
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Wrappers;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Doozy.Engine.UI;

public class SystemSettingManager : MonoBehaviour {
    public static SystemSettingManager Instance;
    public Text farCliptext;
    public Toggle LookJoyStickToggle;
    public Toggle FriendlyFireToggle;
    public Toggle EventNoticeToggle;//イベント発生通知【GangAttackManger/ChinpiraManager/NomoKuroseManager/YakuzaManager】
    public Toggle WeaponColorChangeToggle;
    public Toggle ZZZToggle;
    public Toggle MemorySave;
    public Toggle SkipAIToggle;
    public Text CameraSpeedX;
    public Text CameraSpeedY;
    public GameObject StudentNumPanel;
    public bool CarON = true;

    private void Awake() {
        Instance = this;

        // ZZZToggle is hidden only if SystemManager.Instance already exists when this Awake runs,
        // so the result depends on script execution order.
        if (SystemManager.Instance != null) {
            ZZZToggle.gameObject.SetActive(false);
        }

    }

    private void Start() {
        // The outer test needs MemorySave to be true, so this call always passes false and only
        // ever hides the panel.
        if (SettingManager.Instance.MemorySave && StudentNumPanel != null) {
            StudentNumPanel.SetActive(!SettingManager.Instance.MemorySave);
        }
    }
    public void YInsi() {
        CytarenSdk.Instance.ShowYinSiContents();
        CytarenSdk.Instance.CloseBanner();
    }
    public void Quit() {
        CytarenSdk.Instance.OnQuitGame();
    }
    public void SetFarClip(float far) {
        Camera.main.farClipPlane = far;
        SystemManager.DisplayDistance = far;
        // For example, a far value of 500 shows "500m"; the label belongs to Instance, which may
        // be a different object from this one.
        Instance.farCliptext.text = Camera.main.farClipPlane + "m";
    }


    public void SetLookJoyStick(bool bl) {
        // Setting isOn raises the toggle's onValueChanged when the value changes, so any listener
        // wired to it runs as well.
        LookJoyStickToggle.isOn = bl;
    }

    public void SetCameraSpeedText(float X, float Y) {
        // Concatenating with string.Empty turns the float into text, so 1.5 shows as "1.5".
        CameraSpeedX.text = string.Empty + X;
        CameraSpeedY.text = string.Empty + Y;
    }

    public void SetFriendlyFire(bool bl) {
        FriendlyFireToggle.isOn = bl;
        // The toggle is also made visible here, so the first Redraw reveals it.
        FriendlyFireToggle.gameObject.SetActive(true);
    }

    public void SetEventNotice(bool bl) {
        EventNoticeToggle.isOn = bl;
    }

    public void SetSkipAI(bool bl) {
        SkipAIToggle.isOn = bl;
    }

    public void SetWeaponColoToggle(bool bl) {
        WeaponColorChangeToggle.isOn = bl;
    }

    public void SetWeaponColorMaterial(bool bl) {
        // true restores the weapon colour; false switches it to pink.
        if (bl) {
            MaterialManager.Instance.ResetWeaponColor();
        }
        else {
            MaterialManager.Instance.SetWeaponPink();
        }
    }
    ///<summary>ZZZ表示のオン・オフ</summary>

    public void SetZZZVisible(bool bl) {
        ZZZToggle.isOn = bl;
    }

    /// <summary>
    /// Only four toggles are refreshed here; the SkipAI, LookJoyStick and MemorySave toggles are
    /// left as they are.
    /// </summary>
    public void Redraw() {
        SetZZZVisible(SaveGameManager.Instance.ZZZVisible);
        SetWeaponColoToggle(SaveGameManager.Instance.WeaponColorChange);
        SetFriendlyFire(SaveGameManager.Instance.FriendlyFire);
        SetEventNotice(SaveGameManager.Instance.EventNotice);
    }

    public void SetMemorySave(bool bl) {
        // The MemorySave toggle may be unassigned, so it is checked first.
        if (MemorySave != null) {
            MemorySave.isOn = bl;
        }
    }
}
