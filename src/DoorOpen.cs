/*
 * Opens a door while solid colliders tagged player, character, enemy or car are inside its
 * trigger, either through an Animator bool or by moving DoorL and DoorR directly. HitCnt counts
 * the bodies inside. The first entry sets Open and registers the door with SystemManager, and the
 * last exit clears Open. DoorAnime steps the doors by Time.deltaTime on each call and unregisters
 * the door once it is closed and back at zero offset. While the door is fully open, a sphere check
 * after a set frame count closes it if nobody is near.
 */
using UnityEngine;

public class DoorOpen : MonoBehaviour
{

    /// <summary>
    /// Optional; when left empty and ScriptAnimationON is false, Start searches this object and
    /// then its children.
    /// </summary>
    [SerializeField] Animator animator = null;
    public bool ScriptAnimationON = true;
    public GameObject DoorL;
    public GameObject DoorR;
    Transform DoorLTrm;
    Transform DoorRTrm;
    private Vector3 PosOriginalL = new Vector3();
    private Vector3 PosOriginalR = new Vector3();
    private Vector3 RotateOriginalL = new Vector3();
    private Vector3 RotateOriginalR = new Vector3();
    private Quaternion RotateOpenL;
    private Quaternion RotateOpenR;

    public OpenType openType = OpenType.Slide;
    public float RotateLimit = 95;
    public float SlideLimit = 1;
    public float Speed = 1.6f;
    /// <summary>
    /// Slide offset per axis in local units, indexed by (int)moveXYZ; DoorAnime changes only that
    /// axis and keeps it between 0 and SlideLimit.
    /// </summary>
    [SerializeField] float[] Slide = new float[3];
    /// <summary>
    /// Rotation offset in degrees per axis, used the same way with RotateLimit.
    /// </summary>
    float[] Rotate = new float[3];
    public enum OpenType
    {
        Rotate,
        Slide,
    }
    public XYZ moveXYZ;
    public enum XYZ
    {
        X,
        Y,
        Z,
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!ScriptAnimationON)
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
                if (animator == null)
                {
                    animator = GetComponentInChildren<Animator>();
                }
            }
        }

        // The original local pose is stored so DoorAnime can add offsets to it instead of
        // accumulating into the transform.
        if (DoorL != null)
        {
            DoorLTrm = DoorL.transform;
            PosOriginalL = DoorL.transform.localPosition;
            RotateOriginalL = DoorL.transform.localEulerAngles;
        }

        if (DoorR != null)
        {
            DoorRTrm = DoorR.transform;
            PosOriginalR = DoorR.transform.localPosition;
            RotateOriginalR = DoorR.transform.localEulerAngles;
        }

        m_OcclusionPortal = GetComponent<OcclusionPortal>();
    }

    //レイヤーを使った方が処理は軽いと思われる
    [SerializeField]
    int HitCnt = 0;
    [SerializeField]
    bool Open = false;
    [SerializeField]
    OcclusionPortal m_OcclusionPortal;
    /// <summary>
    /// Frames spent fully open since the last entry or sphere check; compared with 200 for sliding
    /// doors and 400 for rotating doors.
    /// </summary>
    int OpenedWaitCnt = 0;
    /// <summary>
    /// Size of the OverlapSphereNonAlloc buffer; only zero versus non-zero hits matters.
    /// </summary>
    const int MaxBuffer = 10;
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player" || collider.tag == "Character 1" || collider.tag == "Enemy" || collider.tag == "Car")
        {
            // Unity still sends trigger messages to a disabled MonoBehaviour, so enabled is
            // checked by hand.
            if (!enabled) { return; }
            // Trigger colliders on the entering object are ignored, so only its solid collider
            // changes HitCnt.
            if (collider.isTrigger) { return; }
            // Each new entry restarts the open timer, which puts off the next sphere check.
            OpenedWaitCnt = 0;
            HitCnt++;
            if (animator != null)
            {
                animator.SetBool("Open", true);
            }

            if (ScriptAnimationON)
            {
                Open = true;
                // Registers the door with SystemManager; DoorAnime removes it through
                // DoorAnimeObjDestory once the door has closed and come to rest.
                SystemManager.Instance.DoorAnimeObjSet(this);
            }
            if (m_OcclusionPortal != null)
            {
                m_OcclusionPortal.open = true;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player" || collider.tag == "Character 1" || collider.tag == "Enemy" || collider.tag == "Car")
        {
            if (!enabled) { return; }
            if (collider.isTrigger) { return; }
            // HitCnt never goes below zero, for example on an exit after DoorHitObjCheck has
            // already reset it.
            if (HitCnt > 0)
            {
                HitCnt--;
            }
            if (HitCnt == 0)
            {
                DoorClose();
            }
        }
    }

    void DoorClose()
    {
        if (animator != null)
        {
            animator.SetBool("Open", false);
        }

        if (ScriptAnimationON)
        {
            Open = false;
        }
    }

    //開いたら呼ぶ 一定フレーム後ドアに球判定がなければドアを閉じる
    public bool DoorHitObjCheck()
    {
        // Resetting here means a door that still finds someone waits another full 200 or 400 open
        // frames before checking again.
        OpenedWaitCnt = 0;

        string[] list = { "Player", "Enemy", };
        // This check uses the layers named Player and Enemy, not the tags the trigger tests.
        int layerMask = LayerMask.GetMask(list);

        Collider[] collider = new Collider[MaxBuffer];

        // The sphere has a radius of 2 around this object's pivot, whatever the trigger's size.
        float radius = 2;
        if (Physics.OverlapSphereNonAlloc(transform.position, radius, collider, layerMask) == 0)
        {
            // Zeroing HitCnt lets the final check in DoorAnime (HitCnt == 0 and not Open) pass so
            // the door can unregister.
            HitCnt = 0;
            DoorClose();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Rotating doors turn at Speed * 200 degrees per second, so 1.6 gives 320 and 95 degrees take
    /// about 0.3 s. Sliding doors move Speed units per second, so 1 unit at 1.6 takes about 0.63 s.
    /// </summary>
    public void DoorAnime()
    {
        if (openType == OpenType.Rotate)
        {
            if (Open)
            {
                if (Rotate[(int)moveXYZ] <= RotateLimit)
                {
                    Rotate[(int)moveXYZ] += Time.deltaTime * Speed * 200;
                    // Once at the limit the angle overshoots and is clamped back every frame, so
                    // OpenedWaitCnt rises each open frame, as for a sliding door.
                    if (Rotate[(int)moveXYZ] > RotateLimit)
                    {
                        Rotate[(int)moveXYZ] = RotateLimit;
                        OpenedWaitCnt++;
                        if (OpenedWaitCnt > 400)
                        {
                            DoorHitObjCheck();
                        }
                    }
                }
            }
            else
            {
                // While closing, the offset drops on each call and is clamped at zero.
                Rotate[(int)moveXYZ] -= Time.deltaTime * Speed * 200;
                if (Rotate[(int)moveXYZ] < 0)
                {
                    Rotate[(int)moveXYZ] = 0;
                }
            }
            if (DoorL != null)
            {
                // The left door adds the offset and the right door subtracts it, so the pair open
                // as mirror images along the chosen axis.
                DoorLTrm.localEulerAngles = new Vector3(RotateOriginalL.x + Rotate[0], RotateOriginalL.y + Rotate[1], RotateOriginalL.z + Rotate[2]);
            }
            if (DoorR != null)
            {
                DoorRTrm.localEulerAngles = new Vector3(RotateOriginalR.x - Rotate[0], RotateOriginalR.y - Rotate[1], RotateOriginalR.z - Rotate[2]);
            }
        }
        else if (openType == OpenType.Slide)
        {
            if (Open)
            {
                Slide[(int)moveXYZ] += Time.deltaTime * Speed;
                if (Slide[(int)moveXYZ] > SlideLimit)
                {
                    Slide[(int)moveXYZ] = SlideLimit;
                    OpenedWaitCnt++;
                    // The wait is counted in frames, not seconds, so its length follows the frame
                    // rate: 200 frames is about 3.3 s at 60 fps.
                    if (OpenedWaitCnt > 200)
                    {
                        DoorHitObjCheck();
                    }
                }
            }
            else
            {
                Slide[(int)moveXYZ] -= Time.deltaTime * Speed;
                if (Slide[(int)moveXYZ] < 0)
                {
                    Slide[(int)moveXYZ] = 0;
                }
            }
            if (DoorL != null)
            {
                DoorLTrm.localPosition = new Vector3(PosOriginalL.x + Slide[0], PosOriginalL.y + Slide[1], PosOriginalL.z + Slide[2]);
            }
            if (DoorR != null)
            {
                DoorRTrm.localPosition = new Vector3(PosOriginalR.x - Slide[0], PosOriginalR.y - Slide[1], PosOriginalR.z - Slide[2]);
            }

        }

        //閉まってアニメが最後まで終わっていたら相互にドアのアニメを止める
        if (HitCnt == 0 && !Open)
        {
            // Both arrays are tested on the chosen axis. DoorAnime never moves the other type's
            // array, so that array must stay at zero for the door to unregister.
            if (Rotate[(int)moveXYZ] == 0 && Slide[(int)moveXYZ] == 0)
            {

                SystemManager.Instance.DoorAnimeObjDestory(this);
                if (m_OcclusionPortal != null)
                {
                    // The occlusion portal closes only once the door has fully shut, so what lies
                    // behind it stays visible while it moves.
                    m_OcclusionPortal.open = false;
                }
            }
        }
    }

    //メインフェイスから出た時フリーズ不具合対策
    public void DoorCloseInstant()
    {
        // Sets the chosen axis offset straight to zero without touching the transforms; the next
        // DoorAnime call writes the closed pose and, if HitCnt is zero, unregisters the door.
        Open = false;
        OpenedWaitCnt = 0;

        if (openType == OpenType.Slide)
        {
            Slide[(int)moveXYZ] = 0;
        }
        else
        {
            Rotate[(int)moveXYZ] = 0;
        }

    }
}
