using UnityEngine;
using Opsive.ThirdPersonController.Abilities;

/// <summary>
/// Parents characters to a stage's parent object, using static tables shared by every instance.
/// hitChara maps up to ten characters to slots, and Hits[slot, Stage] counts each slot's contacts
/// per stage. A character is parented to a stage only when no higher-numbered stage has contact, so
/// the highest touched stage wins. An exit unparents the character once its count for that stage is
/// zero and no higher stage has contact, and frees the slot when no counts remain.
/// </summary>
public class CupDodaiColls : MonoBehaviour{
   private Transform m_parent;
   public static int[,] Hits = new int[10,10];
   public static GameObject[] hitChara = new GameObject[10];
   /// <summary>
   /// Index of this stage in Hits; it must be in the range 0 to 9.
   /// </summary>
   public int Stage;
   // Start is called before the first frame update
   void Start(){
        m_parent = transform.parent.gameObject.transform;
    }


    void OnCollisionEnter(Collision col){
        if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("Character 1")|| col.gameObject.CompareTag("Enemy")){
            int slot = CheckChara(col,true);
            if(slot == -1){
                return;
            }
            bool hit=false;
            // Scans stages Stage+1 to 9. For example, entering stage 2 while stage 4 has contact
            // leaves the character under stage 4's parent.
            for(int i=Stage;i<Hits.GetLength(0)-1;i++){
                if(Hits[slot,i+1]>0){
                    hit=true;
                }
            }
            Hits[slot,Stage]++;
            if(!hit){
                col.transform.SetParent(m_parent); 
            }
        }   
    }

    void OnCollisionExit(Collision col){
        if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("Character 1")|| col.gameObject.CompareTag("Enemy")){
            int slot = CheckChara(col);
            if(slot == -1){
                return;
            }
            // While Sit is active the exit is ignored, so the counts and the parent stay
            // unchanged.
            Sit sit = col.gameObject.GetComponent<Sit>();
            if (sit != null && sit.isActiveAndEnabled){
                return;
            }
            bool hit=false;
            for(int i=Stage;i<Hits.GetLength(0)-1;i++){
                if(Hits[slot,i+1]>0){
                    hit=true;
                }
            }
            Hits[slot,Stage]--;
            if(Hits[slot,Stage]==0 && !hit){    
                col.transform.SetParent(null);
            }
            // The slot is freed once the character touches no stage at all.
            bool held=false;
            for(int i=0;i<Hits.GetLength(1);i++){
                if(Hits[slot,i]>0){
                    held=true;
                }
            }
            if(!held){
                hitChara[slot] = null;
            }
        }
    }

    /// <summary>
    /// Zeroes every stage count of the slot, frees the slot, unparents the object and makes its
    /// Rigidbody non-kinematic.
    /// </summary>
    public static void Reset(Collision col){
        int slot = CheckChara(col);
        if(slot == -1){
            return;
        }
        for(int i=0;i<Hits.GetLength(0);i++){
            Hits[slot,i] = 0;
        }
        hitChara[slot] = null;
        col.transform.SetParent(null);
        col.rigidbody.isKinematic=false;
    }

    /// <summary>
    /// Returns the character's slot, or -1 when absent; with claim true an absent character takes
    /// the first free slot, and -1 is returned when all ten are taken.
    /// </summary>
    public static int CheckChara(Collision col,bool claim = false){
        // Remembers the first empty slot while it keeps looking for an existing match, so a
        // character is never given a second slot.
        int freeSlot = -1;
        for(int i=0;i<Hits.GetLength(0);i++){
            if(hitChara[i] == col.gameObject){
                return i;
            }else if(freeSlot<0 && hitChara[i] == null){
                freeSlot = i;
            }
        }
        if(claim && freeSlot >= 0){
            hitChara[freeSlot] = col.gameObject;
            return freeSlot;
        }
        return -1;
    }
}
