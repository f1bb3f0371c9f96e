/*
 * Spawns particle effects on characters and scene objects through a scene-wide Instance assigned
 * in Awake. Most effect types keep a list and a cursor: calls create new instances until the list
 * reaches its cap, then reuse slots in round-robin order, reparenting and re-activating them. The
 * GameObject overload splits on whether the target carries a CharacterStatus, attaching to its
 * head or face transform if so and to the object itself otherwise. Blush placement and scale come
 * from GetBlushPos and GetBlushScale, which match substrings of the character's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake with no duplicate check, so the last ParticleManager to wake is the one
    /// callers reach.
    /// </summary>
    public static ParticleManager Instance;
    public GameObject Heart;
    public GameObject Anger;
    public GameObject Fun;
    public GameObject ArrowUp;
    public GameObject ArrowDown;
    public GameObject MarkFaceSmile;
    public GameObject MarkFaceAngry;
    public GameObject ZZZ;
    public GameObject Fire;
    public GameObject Blush;
    public GameObject Yuge;
    public GameObject Shower;
    public GameObject AttackSpark;
    public GameObject SparkSmoke1;
    /// <summary>
    /// Each counter is the next slot to reuse once its pool is full, and wraps to 0 at that pool's
    /// cap; cntZZZ is shared by both ZZZ branches of the GameObject overload.
    /// </summary>
    int cntZZZ = 0;
    int cntFun = 0;
    int cntYuge = 0;
    int cntBlush = 0;
    int cntSparkSmoke1 = 0;


    public GameObject EffectCharm;

    public GameObject SphereEffect;
    /// <summary>
    /// The single Sphere1 instance, created on the first request and then moved and restarted on
    /// every later one instead of being pooled.
    /// </summary>
    GameObject SphereEffectObj;

    /// <summary>
    /// Pool_ZZZ serves targets with and without a CharacterStatus, so a reused ZZZ slot can move
    /// from one character's head to a plain object and back.
    /// </summary>
    List<GameObject> Pool_ZZZ = new List<GameObject>();
    List<GameObject> Pool_Fun = new List<GameObject>();
    List<GameObject> Pool_Yuge = new List<GameObject>();
    List<GameObject> Pool_Shower = new List<GameObject>();
    /// <summary>
    /// Being serialized, these two lists can start non-empty from the inspector, and the
    /// grow-then-reuse logic counts any such entries as filled slots.
    /// </summary>
    [SerializeField]List<GameObject> Pool_Blush = new List<GameObject>();
    [SerializeField]List<GameObject> Pool_SparkSmoke1 = new List<GameObject>();

    /// <summary>
    /// Cap shared by the ZZZ, Fun and Yuge pools; Blush and SparkSmoke1 have their own caps below.
    /// </summary>
    int Max = 10;
    int MaxSparkSmoke1 = 20;
    int MaxBlush = 20;

    /// <summary>
    /// The GameObject overload acts on ZZZ, Blush and Charm for targets with a CharacterStatus, and
    /// on Sphere1, ZZZ, Fun and Yuge for targets without one; any other value passed there spawns
    /// nothing.
    /// </summary>
    public enum Ptype
    {
        Heart,
        Anger,
        Fun,
        ArrowUp,
        ArrowDown,
        FaceSmile,
        FaceAngry,
        ZZZ,
        Fire,
        Blush,
        Yuge,
        Charm,
        AttackSpark,
        Sphere1,
        SparkSmoke1,

    }

    /// <summary>
    /// SettingManager.Instance must already be set when this runs; with MemorySave on, the
    /// SparkSmoke1 cap drops from 20 to 10, so the pool holds and cycles through half as many
    /// instances.
    /// </summary>
    private void Awake()
    {

        Instance = this;
        if(SettingManager.Instance.MemorySave)
        {
            MaxSparkSmoke1 = 10;
        }
    }
    /// <summary>
    /// Places a SparkSmoke1 effect in world space; instances are created without a parent, so the
    /// local position and rotation set here are world values. The type argument is not read, so
    /// every call uses SparkSmoke1.
    /// </summary>
    public void MakeParticle(Vector3 Pos, Quaternion qua, Ptype type)
    {

        // Grow phase: with the cap at 20, calls 1 to 20 each instantiate and append a new
        // instance; call 21 reuses slot 0, call 40 slot 19, and call 41 slot 0 again, so at most
        // 20 instances ever exist.
        if(Pool_SparkSmoke1.Count<MaxSparkSmoke1)
        {
            Pool_SparkSmoke1.Add(Instantiate(SparkSmoke1));
            Pool_SparkSmoke1[Pool_SparkSmoke1.Count - 1].transform.localPosition = Pos;
            Pool_SparkSmoke1[Pool_SparkSmoke1.Count - 1].transform.localRotation = qua;
            Pool_SparkSmoke1[Pool_SparkSmoke1.Count - 1].SetActive(true);
            // Play is called explicitly so the new instance emits right away after being placed
            // and activated.
            Pool_SparkSmoke1[Pool_SparkSmoke1.Count - 1].GetComponent<ParticleSystem>().Play();

        }
        else
        {
            Debug.Log("cntSparkSmoke1 "+ cntSparkSmoke1);
            // Reuse phase: the slot at the cursor is moved to the new position and rotation,
            // activated and played again, whether or not its previous effect had finished.
            Pool_SparkSmoke1[cntSparkSmoke1].transform.localPosition = Pos;
            Pool_SparkSmoke1[cntSparkSmoke1].transform.localRotation = qua;
            Pool_SparkSmoke1[cntSparkSmoke1].SetActive(true);
            Pool_SparkSmoke1[cntSparkSmoke1].GetComponent<ParticleSystem>().Play();
            cntSparkSmoke1++;
            if (cntSparkSmoke1 >= MaxSparkSmoke1)
            {
                cntSparkSmoke1 = 0;
            }
        }

    }

    /// <summary>
    /// Attaches a pooled or one-off effect to chara, choosing the anchor by whether chara has a
    /// CharacterStatus. RemoverFlag only matters for ZZZ: false strips the
    /// ParticleRemoverOnActiveFalse component so the effect stays attached instead of being
    /// detached and hidden by it.
    /// </summary>
    public void MakeParticle(GameObject chara, Ptype type, bool RemoverFlag = true)
    {
        // Targets with a CharacterStatus get head-anchored effects; all others take the else
        // branch, where effects sit at the object's own transform.
        CharacterStatus cha_sta = chara.GetComponent<CharacterStatus>();
        if (cha_sta != null)
        {
            if (type == Ptype.ZZZ)
            {
                if (Pool_ZZZ.Count < Max)
                {
                    if (cha_sta == null) return;
                    // New ZZZ instances become children of the head transform and are zeroed so
                    // they sit exactly at its origin.
                    Pool_ZZZ.Add(Instantiate(ZZZ, cha_sta.Headtrm));
                    Pool_ZZZ[Pool_ZZZ.Count - 1].transform.localPosition = Vector3.zero;
                    Pool_ZZZ[Pool_ZZZ.Count - 1].transform.localRotation = Quaternion.identity;
                    if (!RemoverFlag)
                    {
                        // Once destroyed, the remover is gone for good on that pooled slot, so a
                        // later call with RemoverFlag true reuses it without the ten-second
                        // detach-and-hide that ParticleRemoverOnActiveFalse applies on each
                        // activation.
                        Destroy(Pool_ZZZ[Pool_ZZZ.Count-1].GetComponent<ParticleRemoverOnActiveFalse>());
                    }
                    Pool_ZZZ[Pool_ZZZ.Count - 1].SetActive(true);

                }
                else
                {
                    if (cha_sta == null) return;
                    // SetParent keeps the old world position, so the local position and rotation
                    // are zeroed afterwards to snap the reused slot onto the new head.
                    Pool_ZZZ[cntZZZ].transform.SetParent(cha_sta.Headtrm);
                    Pool_ZZZ[cntZZZ].transform.localPosition = Vector3.zero;
                    Pool_ZZZ[cntZZZ].transform.localRotation = Quaternion.identity;
                    if (!RemoverFlag)
                    {
                        Destroy(Pool_ZZZ[cntZZZ].GetComponent<ParticleRemoverOnActiveFalse>());
                    }
                    // If the slot is still active, SetActive(true) does not rerun OnEnable, so any
                    // remover on it keeps the timer it started when it was last enabled.
                    Pool_ZZZ[cntZZZ].SetActive(true);

                    cntZZZ++;
                    if (cntZZZ >= Max)
                    {
                        cntZZZ = 0;
                    }

                }
            }
            if (type == Ptype.Blush)
            {
                if (cha_sta == null) return;
                // Find only searches the head's direct children; when no child named face exists,
                // the blush falls back to the head transform itself.
                Transform face = cha_sta.Headtrm.Find("face");
                Transform face_parent;
                if(face==null)
                {
                    face_parent = cha_sta.Headtrm;
                }
                else
                {
                    face_parent = face.transform;
                }
                if (Pool_Blush.Count < MaxBlush)
                {
                    Pool_Blush.Add(Instantiate(Blush, face_parent));
                    // Offset and scale are picked from the character's GameObject name, so a
                    // renamed instance can land on a different entry or the default.
                    Pool_Blush[Pool_Blush.Count - 1].transform.localPosition = GetBlushPos(chara.name);
                    Pool_Blush[Pool_Blush.Count - 1].transform.localRotation = Quaternion.identity;
                    Pool_Blush[Pool_Blush.Count - 1].transform.localScale = GetBlushScale(chara.name);
                    Pool_Blush[Pool_Blush.Count - 1].SetActive(true);


                }
                else
                {

                    // Reused blush slots are reparented to the new face and given that character's
                    // offset and scale, overwriting whatever the slot held before.
                    Pool_Blush[cntBlush].transform.SetParent(face_parent);
                    Pool_Blush[cntBlush].transform.localPosition = GetBlushPos(chara.name);
                    Pool_Blush[cntBlush].transform.localRotation = Quaternion.identity;
                    Pool_Blush[cntBlush].transform.localScale = GetBlushScale(chara.name);
                    Pool_Blush[cntBlush].SetActive(true);

                    cntBlush++;
                    if (cntBlush >= MaxBlush)
                    {
                        cntBlush = 0;
                    }

                }
            }
            if (type == Ptype.Charm)
            {
                // Charm is not pooled: each call creates a new EffectCharm and hands it the
                // target's transform through StartAnime.
                GameObject charm = Instantiate(EffectCharm);
                charm.GetComponent<EffectAnime>().StartAnime(chara.transform);
            }

        }
        else
        {
            // Reached only when chara has no CharacterStatus, so Sphere1, Fun and Yuge are never
            // spawned on characters that have one.
            if(type==Ptype.Sphere1)
            {
                // Created lazily on the first Sphere1 request; SphereEffectObj stays non-null
                // after that, so at most one sphere effect exists at a time.
                if (SphereEffectObj == null)
                {
                    SphereEffectObj = Instantiate(SphereEffect);
                }
                // The sphere has no parent, so this is a world position a third of a unit above
                // the target: a target at (2, 0, 5) puts it at (2, 0.333, 5).
                SphereEffectObj.transform.localPosition = chara.transform.position+Vector3.up/3;
                SphereEffectObj.SetActive(true);
                // Stop before Play restarts the effect from the beginning even when a previous
                // request left it still running.
                SphereEffectObj.GetComponent<ParticleSystem>().Stop();
                SphereEffectObj.GetComponent<ParticleSystem>().Play();

            }
            if (type == Ptype.ZZZ)
            {
                if (Pool_ZZZ.Count < Max)
                {
                    // Without a CharacterStatus there is no head transform, so ZZZ hangs directly
                    // from the target's own transform.
                    Pool_ZZZ.Add(Instantiate(ZZZ, chara.transform));
                    Pool_ZZZ[Pool_ZZZ.Count - 1].transform.localPosition = Vector3.zero;
                    Pool_ZZZ[Pool_ZZZ.Count - 1].transform.localRotation = Quaternion.identity;
                    if (!RemoverFlag)
                    {
                        Destroy(Pool_ZZZ[Pool_ZZZ.Count - 1].GetComponent<ParticleRemoverOnActiveFalse>());
                    }
                    Pool_ZZZ[Pool_ZZZ.Count - 1].SetActive(true);

                }
                else
                {
                    // Same reuse steps as the head branch, but anchored to the target itself and
                    // sharing cntZZZ with that branch.
                    Pool_ZZZ[cntZZZ].transform.SetParent(chara.transform);
                    Pool_ZZZ[cntZZZ].transform.transform.localPosition = Vector3.zero;
                    Pool_ZZZ[cntZZZ].transform.transform.localRotation = Quaternion.identity;
                    if (!RemoverFlag)
                    {
                        Destroy(Pool_ZZZ[cntZZZ].GetComponent<ParticleRemoverOnActiveFalse>());
                    }
                    Pool_ZZZ[cntZZZ].SetActive(true);

                    cntZZZ++;
                    if (cntZZZ >= Max)
                    {
                        cntZZZ = 0;
                    }

                }
            }
            // Fun follows the same grow-then-reuse pattern with cap Max and its own cursor, but
            // has no RemoverFlag handling.
            if (type == Ptype.Fun)
            {
                if (Pool_Fun.Count < Max)
                {
                    Pool_Fun.Add(Instantiate(Fun, chara.transform));
                    Pool_Fun[Pool_Fun.Count - 1].transform.localPosition = Vector3.zero;
                    Pool_Fun[Pool_Fun.Count - 1].transform.localRotation = Quaternion.identity;
                    Pool_Fun[Pool_Fun.Count - 1].SetActive(true);

                }
                else
                {
                    Pool_Fun[cntFun].transform.SetParent(chara.transform);
                    Pool_Fun[cntFun].transform.transform.localPosition = Vector3.zero;
                    Pool_Fun[cntFun].transform.transform.localRotation = Quaternion.identity;
                    Pool_Fun[cntFun].SetActive(true);

                    cntFun++;
                    if (cntFun >= Max)
                    {
                        cntFun = 0;
                    }

                }
            }
            // Yuge uses the same pattern as Fun, with its own list and cursor under the shared Max
            // cap.
            if (type == Ptype.Yuge)
            {
                if (Pool_Yuge.Count < Max)
                {
                    Pool_Yuge.Add(Instantiate(Yuge, chara.transform));
                    Pool_Yuge[Pool_Yuge.Count - 1].transform.localPosition = Vector3.zero;
                    Pool_Yuge[Pool_Yuge.Count - 1].transform.localRotation = Quaternion.identity;
                    Pool_Yuge[Pool_Yuge.Count - 1].SetActive(true);

                }
                else
                {
                    Pool_Yuge[cntYuge].transform.SetParent(chara.transform);
                    Pool_Yuge[cntYuge].transform.transform.localPosition = Vector3.zero;
                    Pool_Yuge[cntYuge].transform.transform.localRotation = Quaternion.identity;
                    Pool_Yuge[cntYuge].SetActive(true);

                    cntYuge++;
                    // Wraps at Max, so with Max 10 slots 0..9 are reused in turn.
                    if (cntYuge >= Max)
                    {
                        cntYuge = 0;
                    }

                }
            }
        }
    }
	/// <summary>
	/// Case-sensitive substring match on the name: a name containing Teddy anywhere gets (3, 2, 2),
	/// and every other name, including an empty one, gets a uniform 0.9.
	/// </summary>
	public Vector3 GetBlushScale(string cname)
	{
        if(cname.IndexOf("Teddy")>=0)
		{
            return new Vector3(3f, 2f, 2f);

        }
        return new Vector3(0.9f, 0.9f, 0.9f);
	}

    /// <summary>
    /// Returns the blush offset for a character name through ordered case-sensitive substring
    /// checks where the first match wins; most checks match anywhere in the name, but the three
    /// written as == 0 only match at the start. A name matching nothing gets the final default.
    /// </summary>
    public Vector3 GetBlushPos(string cname)
	{
        if (cname.IndexOf("MaetaniHatuki") >= 0)
        {
            return new Vector3(0,0.036f,-0.0131f);
        }
        else if (cname.IndexOf("MobGirl") >= 0)
        {
            return new Vector3(0,0.036f,-0.0185f);
        }
        else if (cname.IndexOf("cafe_tenin") >= 0)
        {
            return new Vector3(0,0.0274f,-0.0133f);
        }
        else if (cname.IndexOf("AMI") >= 0 || cname.IndexOf("YUMI") >= 0 || cname.IndexOf("EMI") >= 0 || cname.IndexOf("MAMI") >= 0)
        {
            // This case is reached by any name containing the given capital substrings anywhere,
            // so the MAMI test never decides a result on its own, because every name containing it
            // also contains AMI.
            return new Vector3(0, 0.059f, -0.005f);
        }
        else if (cname.IndexOf("Player") >= 0)
        {
            // A name containing Player but none of these three substrings leaves this block
            // without returning and continues through the later checks; for example, PlayerBoy
            // reaches the Ikemen-or-Player case and gets (0, 0.0219, -0.0005), while Player_Girl
            // returns (0, 0.0095, 0) here.
            if (cname.IndexOf("2_") >= 0 || cname.IndexOf("Girl") >= 0 || cname.IndexOf("tamaki") >= 0)
            {
                return new Vector3(0, 0.0095f, 0f);
            }
        }
        // Prefix-only test: the name must start with this text, so the same text later in a name
        // does not match.
        if (cname.IndexOf("MobManIsya") == 0)
        {
            return new Vector3(0,0.012f,0.0235f);
        }
        else if (cname.IndexOf("AidaChild") >= 0)
        {
            return new Vector3(0, -0.009f, -0.024f);
        }
        else if (cname.IndexOf("GirlChild") >= 0)
        {
            return new Vector3(0,-0.0174f,-0.0325f);
        }
        else if (cname.IndexOf("nekoS") >= 0)
        {
            return new Vector3(0, -0.0085f, 0.067f);
        }
        else if (cname.IndexOf("KeikanMan") >= 0)
        {
            return new Vector3(0, 0.0073f, 0.0227f);
        }
        else if (cname.IndexOf("JiroNonomura") >= 0)
        {
            return new Vector3(0, 0.0073f, 0.0227f);
        }
        else if (cname.IndexOf("Teddy") >= 0)
        {
            return new Vector3(0, 0.052f, -0.011f);
        }
        //taiiku_otoko
        else if (cname.IndexOf("taiiku_otoko") >= 0)
        {
            return new Vector3(0, 0.0019f, 0.021f);
        }
        else if (cname.IndexOf("Ikemen") >= 0 || cname.IndexOf("Player") >= 0)
        {
            // The second Player test here catches Player names that skipped the earlier Player
            // block's inner conditions and matched none of the checks in between.
            return new Vector3(0, 0.0219f, -0.0005f);
        }
        else if (cname.IndexOf("Man_") == 0)
        {
            return new Vector3(0, 0.0019f, 0.0163f);
        }
        else if (cname.IndexOf("MobBoy") == 0)
        {
            return new Vector3(0, 0.0019f, 0.0163f);
        }
        else if (cname.IndexOf("tamaki") >= 0)
        {
            return new Vector3(0, 0.0561f, 0);
        }



        // Default offset for names matching no case; it equals the two explicit entries above that
        // return (0, 0.0073, 0.0227).
        return new Vector3(0, 0.0073f, 0.0227f);
    }
	}
