using UnityEngine;

public class LoadBanner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // A large native ad is loaded up front so it is ready before it is shown.
        SochoSdk.Instance.LoadBigNativeNormal();
    }

    public void ShowChaping() {
        SochoSdk.Instance.ShowInterstitial();
    }

    public void CloseBigBanner() {
        // After closing, the next large native ad is loaded right away so it can be shown again.
        SochoSdk.Instance.CloseBigNative();
        SochoSdk.Instance.LoadBigNativeNormal();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
