using UnityEngine;

/// <summary>
/// A button that unlocks something by video; its play mark shows while the video is still needed.
/// </summary>
public class ButtonAdsPlay : MonoBehaviour
{
    [SerializeField] private GameObject PlayMark;

    public void SetPlayMark(bool bl)
    {
        if (PlayMark != null)
        {
            PlayMark.SetActive(bl);
        }
    }
}
