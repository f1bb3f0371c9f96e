/*
 * Singleton holding greeting lines in [row, variant] tables. Row 0 is shared by everyone, and rows
 * 1 and 2 depend on the speaker's sex. Only the cat and child tables are filled in Awake, and the
 * Get methods pick a row at random.
 */
using UnityEngine;

/// <summary>
/// 会話を管理するよ
/// </summary>
public class ChatManager : MonoBehaviour{
    //Singleton
    public static ChatManager Instance;
    //会話の種類
    public enum Target{
        None,
        Boy,
        Girl,
        Child,//子供に対して】
        Cat,//猫に対して
        Teacher,//先生に対して
        Enemy,//敵キャラだよ
        Monster//モンスターだよ
    }
    //あいさつ
    [SerializeField]
    private string[,] str_Aisatu = new string[7,5];
    private string[,] str_CatSee = new string[7,5];
    private  string[,] str_ChildSee = new string[7,5];
    private string[,] str_JetCoasterBegin;
    private string[,] str_JetCoasterUp;
    private string[,] str_JetCoasterDown;
    private string[,] str_Like;
    private string[,] str_Love;
    private string[,] str_Hate;

    private void Awake(){
        Instance = this;
        str_CatSee[0, 0] = "何この猫？";
        str_CatSee[1, 0] = "エサはやらんぞ。俺は犬派だ。";
        str_CatSee[2, 0] = "猫ちゃん、おはよう。";
        str_CatSee[2, 1] = "猫ちゃん、元気？";
        str_ChildSee[0, 0] = "君、迷子かな？";
        str_ChildSee[1, 0] = "ここは子供が来るところじゃねえぞ。";
        str_ChildSee[2, 0] = "何で子供が学校にいるの？";

    }

    public string GetAisatuCat(int Sex, CharacterStatus.Personality personality, int Mood, int Like) {
        // Range(0, 3) yields 0, 1 or 2, and any nonzero pick becomes Sex + 1. So Sex 0 gets row 0
        // a third of the time and row 1 otherwise. Only Sex 0 or 1 reaches a filled row; other
        // rows hold null.
        int row = UnityEngine.Random.Range(0, 3);//3ぶん
        if(row != 0 && row != Sex + 1){
            row = Sex + 1;
        }
        // Only row 2 has a second variant, which is chosen when GameTime is above 43200.
        if(row == 2 && SystemManager.Instance.GameTime > 43200){
            return str_CatSee[row,1];
        }else{
            return str_CatSee[row,0];
        }
    }

    public string GetAisatuChild(int Sex, CharacterStatus.Personality personality, int Mood, int Like){
        int row = UnityEngine.Random.Range(0, 3);//3ぶん
        if(row != 0 && row != Sex + 1){
            row = Sex + 1;
        }
        return str_ChildSee[row,0];
    }
}
