/*
 * Holds UI callbacks. Each reads isOn from the Toggle on the same GameObject and pushes it into a
 * game setting, a singleton manager field, or an engine value such as frame rate, delta-time cap
 * or shadow mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

public class ToggleSetting : MonoBehaviour
{
    public void OnToggleSlow()
    {
        // Off caps a frame's deltaTime at 0.04 s and on caps it at 0.2 s. For example, a 0.1 s
        // frame advances game time only 0.04 s when off, so low frame rates slow the game more.
        if (!GetComponent<Toggle>().isOn)
        {
            Time.maximumDeltaTime = 0.04f;
        } else
        {
            Time.maximumDeltaTime = 0.2f;
        }
    }
    public void OnToggleEventNotice()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SaveGameManager.Instance.EventNotice = bl;
    }
    public void OnToggleShadow()
    {
        bool bl = GetComponent<Toggle>().isOn;
        // The two shadow kinds swap: on gives hard real-time light shadows and hides the blob
        // shadow, while off removes light shadows and shows the blob.
        if (!bl)        {    SystemManager.Instance.m_light.shadows = LightShadows.None;    }
        else            {    SystemManager.Instance.m_light.shadows = LightShadows.Hard;    }
        SystemManager.Instance.BlobShadow.SetActive(!bl);
    }
    public void OnToggleFPS30()
    {
        if (!GetComponent<Toggle>().isOn) {    Application.targetFrameRate = 60; }
        else                              {    Application.targetFrameRate = 30; }
    }
    public void OnToggleDebug_AnimatorOFF()
    {
        // isOn true enables both the Animator and the AnimatorMonitor on the character, and false
        // disables both.
        bool bl = GetComponent<Toggle>().isOn;
        SystemManager.Instance.m_Character.GetComponent<Animator>().enabled = bl;
        SystemManager.Instance.m_Character.GetComponent<AnimatorMonitor>().enabled = bl;
    }

    public void OnToggleFPS_Visible()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SystemManager.Instance.FPS_Visible(bl);
    }
    public void OnToggleAutoDistance_Visible()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SystemManager.Instance.AutoDistance = bl;
    }
    public void OnToggleViewJoyStickON()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SystemManager.Instance.CF2_LookJoySickONOFF(bl);
    }

    public void OnToggleFriendlyFireON()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SaveGameManager.Instance.FriendlyFire = bl;
    }
    public void OnToggleSkipAION()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SaveGameManager.Instance.SkipAI = bl;
        // Only switching on calls SetAISkip; switching off just clears the saved flag.
        if (bl)
        {
            StudentManager.Instance.SetAISkip();
        }   
    }
    public void OnToggleNightFog()
    {
        bool bl = GetComponent<Toggle>().isOn;

        // Every object in Lights_Midnight is set active to match the fog state.
        SystemManager.Instance.NightFog(bl);

        int arLength = SystemManager.Instance.Lights_Midnight.GetLength(0);
        for (int i = 0; i < arLength; i++)
        {
            SystemManager.Instance.Lights_Midnight[i].SetActive(bl);
        }

    }
    public void OnTogglePlayCharacterAION()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SystemManager.Instance.ChangeCharaAION = bl;
    }
    public void OnToggleHairPhysics()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SystemManager.Instance.HairPhysicsONOFF(bl);
    }

    public void TreeONOFF()
    {
        bool bl = GetComponent<Toggle>().isOn;
        int arLength = SystemManager.Instance.Trees.GetLength(0);
        for (int i = 0; i < arLength; i++)
        {
            SystemManager.Instance.Trees[i].SetActive(bl);
        }
    }

    public void ViolentLanguageAtCar()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SaveGameManager.Instance.CarInsult = bl;
    }

    //武器の色が変わる
    public void WeaponColorChange()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SaveGameManager.Instance.WeaponColorChange = bl;
        SystemSettingManager.Instance.SetWeaponColorMaterial(bl);
    }

    //顔の上に「Z」が表示
    public void ZZZVisible()
    {
        bool bl = GetComponent<Toggle>().isOn;
        SaveGameManager.Instance.ZZZVisible = bl;

    }

    //メモリーセービング
    public void MemorySave()
    {
        bool bl = GetComponent<Toggle>().isOn;
        // The value is written to ES3 only when it differs from the current setting, so repeated
        // identical clicks skip the save.
        if(SettingManager.Instance.MemorySave != bl) { ES3.Save<bool>("MemorySave", bl); }
        SettingManager.Instance.MemorySave = bl;
        // Only the on state sets masterTextureLimit to 1, which drops each texture to its
        // next-lower mip level; switching off does not change it here.
        if (bl && SettingManager.Instance.MemorySave == true) { QualitySettings.masterTextureLimit = 1; }
        Debug.Log("MemorySave=" + SettingManager.Instance.MemorySave);
    }
}
