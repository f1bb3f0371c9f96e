using UnityEngine;

/// <summary>
/// Sits on a character's (or car's) renderer object and tracks whether any camera sees it, from
/// the OnBecameVisible / OnBecameInvisible messages the renderer gets. With AnimatorStop set, the
/// Animator above it is paused while nobody sees it. Disabling the component stops the tracking
/// (the last answer is kept) and gives the Animator back.
/// </summary>
public class IsRendered : MonoBehaviour
{
    public bool _isRendered;
    public bool AnimatorStop;

    private Animator m_Animator;
    private bool m_Stopped;

    private void Awake()
    {
        m_Animator = GetComponentInParent<Animator>();
    }

    private void OnEnable()
    {
        // Start from what the renderer reports now; the messages keep it up to date afterwards.
        Renderer r = GetComponent<Renderer>();
        if (r == null)
        {
            r = GetComponentInChildren<Renderer>();
        }
        if (r != null)
        {
            _isRendered = r.isVisible;
        }
    }

    private void OnBecameVisible()
    {
        if (!enabled) return;
        _isRendered = true;
        Apply();
    }

    private void OnBecameInvisible()
    {
        if (!enabled) return;
        _isRendered = false;
        Apply();
    }

    private void Update()
    {
        Apply();
    }

    private void OnDisable()
    {
        Release();
    }

    private void Apply()
    {
        if (m_Animator == null)
        {
            return;
        }
        if (AnimatorStop && !_isRendered)
        {
            if (m_Animator.enabled)
            {
                m_Animator.enabled = false;
                m_Stopped = true;
            }
        }
        else
        {
            Release();
        }
    }

    // Only an Animator this component paused is switched back on.
    private void Release()
    {
        if (m_Stopped && m_Animator != null)
        {
            m_Animator.enabled = true;
        }
        m_Stopped = false;
    }
}
