/*
 * Swaps the player's outfit model when the player character walks into this trigger. Awake derives
 * the bare model names. On entry, only character numbers 0 and 1 that are not ragdolls, not
 * already changed and not already wearing the outfit are processed. The prefab is loaded once,
 * passed to CharaMakeDummy.ChangeStart, and the defender and attacker links are pointed at the
 * current character. On exit, the trigger disables itself and enables and hides other triggers,
 * chaining them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeClothTrigger : MonoBehaviour
{
    [SerializeField] bool Restore;  //変換するキャラがactiveでない時はfalse
    /// <summary>
    /// Indexed by SystemManager's character number; only 0 and 1 get set.
    /// </summary>
    [SerializeField] bool[] Changed = new bool[9];
    [SerializeField] string[] ObjFileName;

    static string[] Folder = {
        "CharaPlayerBoy/",
        "CharaPlayerGirl/"
    };
    /// <summary>
    /// Parallel to ObjFileName: each entry is the text after the first slash, e.g.
    /// "CharaPlayerBoy/Foo" gives "Foo". With no slash, IndexOf returns -1, so the whole string is
    /// kept.
    /// </summary>
    List<string> ChangedName = new List<string>();

    /// <summary>
    /// Instance cache per character number, loaded on first entry and reused afterwards.
    /// </summary>
    GameObject[] ClothObj = new GameObject[6];  //イニシャライズはStartではなく、OnTriggerで

    [SerializeField] GameObject[] NextTrigger;
    [SerializeField] GameObject[] HideTrigger; //必要な物のみ 


    void Awake()
    {
        for(int i=0; i< ObjFileName.GetLength(0); i++)
        {
            int index;
            index = ObjFileName[i].IndexOf("/") + 1;
            ChangedName.Add(ObjFileName[i].Substring(index));
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger || !other.CompareTag("Player"))
        {
            return;
        }
        //ActiveじゃないキャラがHuman.Getで持ってくるのでオブジェクトはSystemManager.Instance.m_CharaNum で取る
        var RagdollGenerater = other.GetComponent<RagdollGenerater>();
        if (RagdollGenerater.isRagDoll) return;

        int myNum = SystemManager.Instance.m_CharaNum;
        //変換後だったり、男子か女子の時は処理しない
        if (Changed[myNum] || (myNum > 1) || other.name.IndexOf(ChangedName[SystemManager.Instance.m_CharaNum]) >=0) return;

        SoundManager.Instance.PlaySe("se_shield2"); //FootのSEを鳴らす


        //まだロードしてなかったらロード
        if (ClothObj[SystemManager.Instance.m_CharaNum] == null)
        {
            // With Restore and a stored file name, the load path is rebuilt from the character's
            // folder instead of the inspector value.
            if (Restore && SystemManager.Instance.m_CharacterFileName[myNum].Length > 0)    //同じキャラに戻る時
            {
                ObjFileName[myNum] = Folder[myNum] + SystemManager.Instance.m_CharacterFileName[myNum];
            }

            // The path is relative to a Resources folder; the result is instantiated once and
            // cached.
            ClothObj[myNum] = Instantiate(Resources.Load(ObjFileName[myNum])) as GameObject;
        }

        // Captured before ChangeStart, since it is used to find this character's old entry in a
        // defender list.
        string name = other.name;

        CharaMakeDummy xDummy = other.gameObject.GetComponent<CharaMakeDummy>();
        if (xDummy == null)
        {
            other.gameObject.AddComponent<CharaMakeDummy>();
            xDummy = other.gameObject.GetComponent<CharaMakeDummy>();
        }
        // Disabled before ChangeStart is called.
        xDummy.enabled = false;

        xDummy.ChangeStart(ClothObj[myNum]);

        //思考終了処理

        GameObject mychara = SystemManager.Instance.m_Character;
        CharacterStatus xCS = mychara.GetComponent<CharacterStatus>();

        //他のキャラ達の援護対象をミチヨに
        for (int i = 0; i < xCS.DefenderChara.Count; i++)
        {
            var ai = xCS.DefenderChara[i].GetComponent<CharacterAI>();
            ai.DefendCharacter = mychara;
            if (ai.isMoveMode == CharacterAI.MoveMode.Defend || ai.isMoveMode == CharacterAI.MoveMode.Chase)
            {
                ai.Agent_Target = mychara.transform;
            }
        }

        //もしミチヨの援護対象がすでに援護をつけているキャラがいないか調べる
        var myai = mychara.GetComponent<CharacterAI>();
        if (myai.DefendHuman && myai.DefendCharacter != null)
        {
            var DefendHumanCS = myai.DefendCharacter.GetComponent<CharacterStatus>();
            //重複をなくす
                    //null or 名前が同じものをみつけてミチヨに置き換える
            for (int i = 0; i < DefendHumanCS.DefenderChara.Count; i++)
            {
                // Replaces only the first null or same-named entry.
                if (DefendHumanCS.DefenderChara[i] == null || DefendHumanCS.DefenderChara[i].name == name)
                {
                    DefendHumanCS.DefenderChara[i] = mychara;
                    break;
                }
            }
        }

        //対象キャラが被ターゲットだった場合はタゲ外し
        for (int i = 0; i < SystemManager.Instance.BattleObj[myNum].List.Count; i++)
        {
            // Each object targeting this character number has its attacker reset and set to the
            // current character.
            var xAI = SystemManager.Instance.BattleObj[myNum].List[i].GetComponent<CharacterAI>();
            if (xAI == null) continue;
            //タゲを外した後、byerの処理を記述
            xAI.AttackerReset();
            xAI.SetAttacker0(mychara);
        }

        //目の位置をリセット
        if (Restore)
        {
            // The face position is restored only when Restore is set.
            xCS.Headtrm.Find("face").transform.localPosition =  SystemManager.Instance.m_CharacterFacePos[myNum];
        }

        Changed[myNum] = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.isTrigger || !other.CompareTag("Player"))
        {
            return;
        }

        if (SystemManager.Instance.m_CharaNum >1) return;   //変換対象外のキャラは処理しない

        // The rest of the method still runs after deactivation; this trigger stays off until
        // something reactivates it.
        gameObject.SetActive(false);
        Changed[SystemManager.Instance.m_CharaNum] = false;

        for (int i=0; i< NextTrigger.GetLength(0); i++)
        {
            NextTrigger[i].SetActive(true);
        }

        //必要な物のみ
        for (int i = 0; i < HideTrigger.GetLength(0); i++)
        {
            // Each HideTrigger entry must be assigned, as there is no null check here or on
            // NextTrigger.
            HideTrigger[i].SetActive(false);
        }
    }
}
