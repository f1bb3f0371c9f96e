using UnityEngine;

/// <summary>
/// The jet pack's wings: opened for flight and folded after, through the Animator bool "Open",
/// or by swapping the open and folded models when there is no Animator. The Fly ability switches it.
/// </summary>
public class JetPackOpenClose : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private string OpenParameter = "Open";
    [SerializeField] private GameObject OpenObj;
    [SerializeField] private GameObject CloseObj;

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        SetOpen(false);
    }

    public void Open()
    {
        SetOpen(true);
    }

    public void Close()
    {
        SetOpen(false);
    }

    public void SetOpen(bool open)
    {
        if (animator != null)
        {
            animator.SetBool(OpenParameter, open);
        }
        if (OpenObj != null)
        {
            OpenObj.SetActive(open);
        }
        if (CloseObj != null)
        {
            CloseObj.SetActive(!open);
        }
    }
}
