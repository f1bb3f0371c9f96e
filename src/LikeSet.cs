/*
 * During Awake, writes this object's serialized Like value into slot TargetID of the
 * CharacterStatus likability table on the same object.
 */
using UnityEngine;

public class LikeSet : MonoBehaviour
{

    [SerializeField] private int TargetID;
    [SerializeField] private int Like;    


    // Awakeはゲームオブジェクトの初期化時に1度だけ呼ばれます
    private void  Awake()
    {
        GetComponent<CharacterStatus>().Likability[TargetID] = (short)Like;

    }


}
