/*
 * On its first Update, switches the character maker's gender, prepares the maker, and fades into
 * the Launch scene. A cloth colour is logged before and after the gender switch.
 */
using UnityEngine;

public class LoadGameLaunch : MonoBehaviour
{
    bool Initialize = false;

    private void Start()
    {
        Debug.Log("LoadGameLaunch開始！！！！！！！！！！！！！！！！！！！！！！！！！！");
    }

    // Update is called once per frame
    private void Update()
    {

        if (Initialize == false)
        {
            Debug.Log("Girl L  Color" + 0 + " =" + CharaMakeManager.Instance.GetChangeColor(CharaMakeManager.Instance.ClothMateColorGirl[CharaMakeManager.Instance.ClothNum[1], 0]));
            // The flag is set before the scene load is requested, so a later frame cannot start
            // the sequence a second time.
            Initialize = true;
            CharaMakeManager.Instance.ChangeGender();
            Debug.Log("Girl L2  Color" + 0 + " =" + CharaMakeManager.Instance.GetChangeColor(CharaMakeManager.Instance.ClothMateColorGirl[CharaMakeManager.Instance.ClothNum[1], 0]));
            CharaMakeManager.Instance.MakeTPC_Ready();

            FadeManager.Instance.LoadScene("Launch", 0.1f);

            // Disabling the component also stops Update from being called again.
            enabled = false;
        }
    }
}
