/*
 * Drives what one character says in speech bubbles and how it reacts to the player. Trigger
 * contacts call Aisatu, which picks a hate line, a ChatChange override or the character's own
 * line, and uses AisatuWait to limit repeats. OnDamage and OnDie are called from outside; they
 * lower likability and mood, pick random lines and change eye shapes. A damage line overwrites
 * str_Aisatu until Reset brings back the copy taken in Awake. Update runs the repeat timer, clears
 * shop state when the entry trigger fires, starts OnSitNear once the greeted player sits, and
 * polls SystemManager for the menu choice that OnSitNear opened.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Jobs;

[DisallowMultipleComponent]
[RequireComponent(typeof(CharacterStatus))]
public class ChatEvent : MonoBehaviour {
    public string str_Aisatu = string.Empty;            // 初期挨拶内容【現在者】
    private string str_AisatuBU = string.Empty;            // 初期挨拶内容【バックアップ】
    public string[] str_Attack;                // 攻撃中発言内容
    public string str_Thankyou = string.Empty;        // 感謝発言内容
    public string str_SitNearTalk = string.Empty;        // 隣着席発言内容
    public string str_NGPlaceNear = string.Empty;        // NG場所接近発言内容
    public string str_HatePlayer = "Get away!";        // プレイヤー嫌い発言内容
    public string[] str_Damage = new string[] { "AUGH!", "Ouch!!", "Gak!!", "Stop it!", "What the hell!?" };    // 痛み
    public string[] str_DamageHot = new string[] { "ほあちゃっ！", "あちゃっあちゃっ！！", "ふひっ、燃えてるぅ！" };   // 炎ダメージ
    public string[] str_Die = new string[] { "Ahhhhhhhh!" };           // 死亡時発言内容
    public string[] str_Info = new string[] { string.Empty };      // 教員の情報提供
    public string str_SentakuTitie = string.Empty;        // 選択肢タイトル
    public string[] str_Sentaku = new string[0];        // 選択肢内容
    public string TalkOther = string.Empty;

    /// <summary>
    /// When true, the character's own line needs the player's likability to be above 0; otherwise 0
    /// is enough.
    /// </summary>
    public bool Like1OverAisatu;                // プレイヤー好感度1以上で発言
    
    public bool ForCatAtSchool;					//登校時間だけ、挨拶変化
    public bool ForChildAtSchool;				//登校時間だけ、挨拶変化
    public bool ForCat;					//特定キャラ、挨拶変化
    public bool ForChild;				//特定キャラ、挨拶変化
    public bool ForTime;					//特定時間以降に、挨拶変化

    public bool ShopMember;        // 店員ならtrue
    public bool ComeNearTalk;        // 近づくと挨拶するならtrue
    public bool SitNearTalk;        // キャラが座りに行くと、動きに合わせて「隣いいですか？」を発言する
    public bool SitNearOrder;        // キャラが注文の催促をする
    /// <summary>
    /// Stops OnSitNear from running on every frame while the player stays seated; Update clears it
    /// once SystemManager reports the player is no longer sitting.
    /// </summary>
    public bool isCharacterSitSaw;    // キャラが座った状態になったら挨拶した
    public bool isWaitSentaku;        // キャラが座って、選択肢を選択したら挨拶した
    public bool isDamaged;
    public bool isDied;        // 死亡済みならtrue
    /// <summary>
    /// Only the character's own line sets this; the hate line and ChatChange lines leave it false,
    /// so they can repeat each time the wait allows.
    /// </summary>
    public bool isSaw;            // 挨拶済みならtrue
    public bool isOrdered;        // 注文したらtrue=はじめて店員または、一連の注文完了すると、非注文者になる
    public bool AllowAddOrder;        // 注文済みでも再注文可

    /// <summary>
    /// When set, leaving the trigger no longer clears the greeting state; Update resets it instead
    /// when this trigger's Enter flag goes up.
    /// </summary>
    public ShopEnterTrigger ShopEnterINPoint;//ここからの勝手に入場しないと出ていかない
    public ShopEnterTrigger ShopEnterOUTPoint;//勝手に入場しないと出ていかない
    //　内部変数宣言
    private CharacterStatus m_CharacterStatus;
    [SerializeField]
    private EventSentaku m_EventSentaku;
    [SerializeField]
    private EventExitShop m_EventExitShop;

    [SerializeField] private Transform ChatTrm;

    public float ChatOffsetY = 0.22f;
    public float distance = 4f;
    /// <summary>
    /// 0 means idle. A greeting sets it to 1, Update counts it up and drops it back to 0 after 15,
    /// and Aisatu only speaks at 0 or above 10. A greeting at 1 can therefore repeat about 9
    /// seconds later.
    /// </summary>
    public float AisatuWait = 0f;

    private RootMotion.FinalIK.LookAtIK m_LookAtIK;

    private CharacterAI m_CharacterAI;
    private ChatChange m_ChatChange;

    // 初期化
    void Awake()
    {
        m_CharacterStatus = this.GetComponent<CharacterStatus>();
        m_LookAtIK = this.GetComponent<RootMotion.FinalIK.LookAtIK>();
        m_CharacterAI = this.GetComponent<CharacterAI>();
        // Copied before anything can overwrite str_Aisatu, so Reset can bring back the inspector
        // line after damage lines replace it.
        str_AisatuBU = str_Aisatu;
        m_ChatChange = this.GetComponent<ChatChange>();
    }

    // プレイヤーを挨拶対象とする
    private void OnTriggerEnter(Collider col)
    {
        // Every collider entering the trigger comes here; Aisatu itself keeps only colliders
        // tagged Player.
        Aisatu(col);
    }

    private void OnTriggerExit(Collider col)
    {
        // Only a solid Player collider leaving, and only with no shop entry trigger, clears isSaw
        // and isCharacterSitSaw so the next approach greets again, and turns the head tracking
        // off.
        if (!col.isTrigger)
        {
            if (ShopEnterINPoint==null)
            {
                if (col.CompareTag("Player"))
                {
                    isCharacterSitSaw = false;
                    isSaw = false;
                    LookAtPlayer(false);
                }
            }
        }
    }

    // 隣に座る処理
    public void OnSitNear()
    {
        if (SitNearTalk)
        {
            if (!isDied)
            {
                if (ShopMember)
                {
                    if (!isOrdered || AllowAddOrder)
                    {
                        // プレイヤが見える方向になら、視線は向けるように。
						LookAtPlayer(true);
                        SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindChat(str_SitNearTalk), ChatOffsetY, 4f, 15f);
                        if (SitNearOrder)
                        {
                            if (SystemManager.Instance.InSusiya())
                            {
                                // Builds the menu with one entry per str_Sentaku key, each looked
                                // up through FindKey; an empty str_Sentaku gives an empty menu.
                                string[] choices = new string[str_Sentaku.GetLength(0)];
                                for (int i = 0; i < str_Sentaku.GetLength(0); i++)
                                {
                                    choices[i] = SingletonMonoBehaviour<Localize>.Instance.FindKey(str_Sentaku[i]);
                                }
                                SystemManager.Instance.ShowSentakusi(SingletonMonoBehaviour<Localize>.Instance.FindChat(str_SentakuTitie), choices);
                                isWaitSentaku = true;
                            }
                        }
                    }
                }
            }
        }
    }

    // ダメージを受けた時
    public void OnDamage(GameObject Attacker, float amount, Opsive.ThirdPersonController.Abilities.DamageVisualization.DamageType dtype = Opsive.ThirdPersonController.Abilities.DamageVisualization.DamageType.None)
    {
        // Objects tagged Car skip all reactions, with no likability, mood, line or eye change.
        if (this.CompareTag("Car"))
        {
            return;
        }

        // 攻撃者に好感度大幅ダウン、機嫌下がる
        if (Attacker!=null)
        {
        Debug.Log("is Damaged name=" + this.name);
            if (Attacker.CompareTag("Player"))
            {
                // The cast cuts toward zero: amount 12.7 lowers likability by 12, and an amount
                // below 1 changes nothing.
                m_CharacterStatus.AddLike(SystemManager.Instance.m_CharacterStatus.ID, (int)(amount * -1.0f));
            }
            else
            {
                // A non-player attacker without CharacterStatus changes no likability, but the
                // mood drop below still applies to any non-null attacker.
                CharacterStatus cs = Attacker.GetComponent<CharacterStatus>();
                if (cs != null)
                {
                    m_CharacterStatus.AddLike(cs.ID, (int)(amount * -1.0f));
                }
            }
            m_CharacterStatus.isMood -= 10;
        }

        string chatnew = string.Empty;
        if (dtype != Opsive.ThirdPersonController.Abilities.DamageVisualization.DamageType.Fire)
        {
            // Random.Range with int bounds excludes the upper bound, so any index of str_Damage
            // can come up. The array needs at least one entry, while the fire branch checks for an
            // empty str_DamageHot first.
            chatnew = SingletonMonoBehaviour<Localize>.Instance.FindDamage(str_Damage[UnityEngine.Random.Range(0, str_Damage.GetLength(0))]);
            SystemManager.Instance.ChatNewText(this.gameObject, chatnew, ChatOffsetY, 4f, 15f);
            // The damage line replaces the Aisatu line, so later greetings repeat it until Reset.
            str_Aisatu = chatnew;
        }
        else
        {
            if (dtype == Opsive.ThirdPersonController.Abilities.DamageVisualization.DamageType.Fire)
            {
                //炎ダメージ用セリフ
                if (str_DamageHot.GetLength(0) > 0)
                {
                    // Fire damage picks a random line of str_DamageHot, as normal damage does.
                    chatnew = SingletonMonoBehaviour<Localize>.Instance.FindDamage(str_DamageHot[UnityEngine.Random.Range(0, str_DamageHot.GetLength(0))]);
                    SystemManager.Instance.ChatNewText(this.gameObject, chatnew, ChatOffsetY, 4f, 15f);
                    str_Aisatu = chatnew;
                }
            }
        }
        // Applied whether or not a line was shown, including fire damage with an empty
        // str_DamageHot.
        m_CharacterStatus.SetShapeEyeSmall(30f);
    }

    // 死んだ時
    public void OnDie(GameObject attacker)
    {
        isDied = true;
        SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindDie(str_Die[UnityEngine.Random.Range(0, str_Die.GetLength(0))]), ChatOffsetY, 4f, 15f);
        // Range(0, 2) returns 0 or 1, so each eye shape has an even chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            m_CharacterStatus.SetShapeEyeWhite(false);
        }
        else
        {
            m_CharacterStatus.SetShapeEyeClose();
        }
        // Matched by substring of the object name, so any name containing Keikan reports to
        // PoliceManager.
        if (this.name.IndexOf("Keikan") >= 0)
        {
            PoliceManager.Instance.PoliceDie(attacker);
        }
        // Only non-player characters with WakeupON are registered with StudentManager.
        if (m_CharacterAI.isPlayerChara == false)
        {
            if (m_CharacterAI.WakeupON)
            {//しゃがむ救助要員にする
                StudentManager.Instance.AddWakeUpObj(m_CharacterAI);
            }
        }
        // The attacker is passed on even when it is null.
        m_CharacterAI.AttackerAdd(attacker);
        m_CharacterAI.AlertCol(15f);
    }

    // プレイヤが近くにいたら挨拶する
    public void Aisatu(Collider col)
    {
        if (ComeNearTalk)
        {
            if (!isDied)
            {
                if (col.CompareTag("Player"))
                {
                    // The collider must carry CharacterStatus, so other Player-tagged colliders
                    // without it get no greeting or glance.
                    if (col.gameObject.GetComponent<CharacterStatus>() != null)
                    {
                        // プレイヤが見える方向になら、視線は向けるように。
                        LookAtPlayer(true);
                        if (AisatuWait == 0f || AisatuWait > 10f)
                        {//10秒毎に挨拶する。
                            AisatuWait = 1f;
                            // 好感度が低いなら警戒セリフ
                            int like = m_CharacterStatus.Likability[SystemManager.Instance.m_CharacterStatus.ID];
                            if (like < 0)
                            {
                                SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindChat(str_HatePlayer), ChatOffsetY, 4f, 15f);
                                m_CharacterStatus.SetShapeEyeSmall();
                            } else
                            {
                                // A non-null ChatChange line wins over everything except the hate
                                // line, and it is looked up again for the text itself.
                                if ((m_ChatChange!=null) && (m_ChatChange.CheckChange(col)!=null)){
                                    SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindAisatu(m_ChatChange.CheckChange(col)), ChatOffsetY, 4f, 15f);
                                }
                                else
                                {
                                    if (like >= 0)
                                    {
                                        if (Like1OverAisatu == false || like > 0)
                                        {
                                            if (isSaw == false)
                                            {
                                                // まだ挨拶してないなら、挨拶する
                                                if (str_Aisatu.Length <= 0)
                                                {
                                                    // like is at least 0 here, so this returns only at
                                                    // exactly 0. An empty Aisatu line is then left empty
                                                    // rather than filled with the fixed default.
                                                    if (m_CharacterStatus.Likability[SystemManager.Instance.m_CharacterStatus.ID] <= 0)
                                                    {
                                                        return;
                                                    }
                                                    str_Aisatu = "おはよう。";
                                                }
                                                if (ForCatAtSchool && col.gameObject.name.IndexOf("nekoS") >= 0)
                                                {
                                                    SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindAisatu(ChatManager.Instance.GetAisatuCat(
                                                        m_CharacterStatus.Sex,
                                                        m_CharacterStatus.isPersonality,
                                                        m_CharacterStatus.isMood,
                                                        m_CharacterStatus.Likability[SystemManager.Instance.m_CharacterStatus.ID]
                                                        )), ChatOffsetY, 4f, 15f);
                                                }
                                                else if (SystemManager.Instance.NowPlace(this.transform.position) > SystemManager.PlaceID.None && ForChildAtSchool && col.gameObject.name.IndexOf("Child") >= 0)
                                                {
                                                    SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindAisatu(ChatManager.Instance.GetAisatuChild(
                                                        m_CharacterStatus.Sex,
                                                        m_CharacterStatus.isPersonality,
                                                        m_CharacterStatus.isMood,
                                                        m_CharacterStatus.Likability[SystemManager.Instance.m_CharacterStatus.ID]
                                                    )), ChatOffsetY, 4f, 15f);
                                                }
                                                else
                                                {
                                                    // The line's length is passed as the time argument,
                                                    // so a 5-character line gets 5 where the other calls
                                                    // pass 15.
                                                    SystemManager.Instance.ChatNewText(this.gameObject, SingletonMonoBehaviour<Localize>.Instance.FindChat(str_Aisatu), ChatOffsetY, 4f, str_Aisatu.Length);
                                                }
                                                m_CharacterStatus.SetShapeReset();
                                                isSaw = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    // NPCのルーチン毎にチェックしたい内容を、Updateに記載
    public void Update()
    {
        // The timer only runs after a greeting has set it above 0; above 15 it snaps back to 0,
        // the idle state.
        if (AisatuWait > 0f)
        {
            if (AisatuWait <= 15f)
            {
                AisatuWait += Time.deltaTime;
            }
            else
            {
                AisatuWait = 0f;
            }
        }

        // 店から出たタイミングでは、挨拶をリセットしておく。
        if (ShopMember)
        {
            if (ShopEnterINPoint != null)
            {
                // The Enter flag is cleared here, so one entry signal gives one reset and one
                // m_EventExitShop call.
                if (ShopEnterINPoint.Enter)
                {
                    this.isSaw = false;
                    this.isCharacterSitSaw = false;
                    this.isOrdered = false;
                    ShopEnterINPoint.Enter = false;
                    m_EventExitShop.Invoke();
                }
            }
        }
        // 座席に近づいたら話しかける
        if (SitNearTalk)
        {
            // The sit-near talk needs a greeting first (isSaw) and fires once per sitting;
            // isCharacterSitSaw is cleared below when the player stands.
            if (isCharacterSitSaw == false)
            {
                if (SystemManager.Instance.isCharacterSat)
                {
                    //座ってるよ
                    if (isSaw)
                    {
                        isCharacterSitSaw = true;
                        OnSitNear();
                    }
                }
            }
            if (SystemManager.Instance.isCharacterSat==false)
            {
                isCharacterSitSaw = false;
            }
        }
        if (isWaitSentaku)
        {
            // A negative ChoiceSentakusi means no answer yet. The index is passed to
            // m_EventSentaku, and only an index above 0 marks the order as done, so choice 0
            // leaves the character ready to offer the menu again.
            if (SystemManager.Instance.ChoiceSentakusi >= 0)
            {
                isWaitSentaku = false;
                m_EventSentaku.Invoke(SystemManager.Instance.ChoiceSentakusi);
                if (SystemManager.Instance.ChoiceSentakusi > 0)
                {
                    isOrdered = true;
                }
            }
        }
    }

	private void LookAtPlayer(bool look)
	{
		if (m_LookAtIK != null)
		{
			// Needs a LookAtIK with a head bone. Turning on aims it at the player's Headtrm first;
			// turning off only disables it and leaves the old target.
			if (m_LookAtIK.solver.head != null)
			{
				if (look)
				{
					m_LookAtIK.solver.target = SystemManager.Instance.m_CharacterStatus.Headtrm;
				}
				m_LookAtIK.enabled = look;
			}
		}
	}
	// 新規Night風吹き出し
	static string[,,] Zatudan = 
	{
		{
			{ "昨日のあのドラマ見た？", "見たけど、話がつまらなかったね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "宿題忘れた。", "その授業サボっちゃおうか？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日の帰り道に変な人がいた。", "あなたほどじゃないでしょ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "あいつホント嫌い。", "向こうも同じだと思うよ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "彼、マジでムカつく！", "別れちゃえば？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日財布落とした。", "残念だったね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "電車でまた痴漢された。", "詳しく聞かせて。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "あの寿司屋美味しいと思う？", "まあまあかな。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "あのカフェ行った？", "まだ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "あのカフェ行った？", "行ったよ。マカロンがおすすめ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "ゴホゴホ", "風邪？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "あいつまた人のネタをパクッてたよ。", "また？恥知らずだな。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "無知は罪だと思う。", "ソクラテスでも読んだの？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "空を飛びたい！", "頭はとっくに飛んでるんだね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "すぐ人のせいにするよね。", "みんなそうだよ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "元気ないね。", "実は…。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "首にあるのってキスマーク？", "え！？何もしてないよ！" },
			{ string.Empty, string.Empty }
		},
		{
			{ "はぁ…。", "何かあった？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "ウヒウヒウヒ…。", "下品な笑い方だね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日お金拾った。", "警察に届けないと遺失物横領の罪だね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "幸せになりたい！", "多分無理。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "何かいいことないかな。", "なにもないよ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "告られた。", "嘘つけ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "ゲホッ！ゴホッ！ギョエエエ！", "調子良さそうだね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "腰が痛い。", "やり過ぎだよ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "肩凝ってる。", "揉めって言ってんの？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日お小遣いもらった。", "今月分は全部使っちゃった。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "食欲が凄くて…。", "食べるなら食べ物だけにして。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "こっち見ないで。", "そっちなんか見てないよ。自意識過剰だよ。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "彼ってイケメン！", "私のタイプじゃないかな。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "彼のことどう思った？", "マジかっこいい。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "イケてるよね。そうなりたいな。", "お世辞はやめて。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "学校がつまらない。", "なら、やめたら？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "私って頭いい！", "バカ発見。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日何食べた？", "忘れた。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日何食べた？", "食べてない。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日何食べた？", "冷蔵庫に牛フィレがあったからフォアグラと合わせて食べた。" },
			{ "なにそれすごい。", string.Empty }
		},
		{
			{ "ビーフ・ウェリントン食べたい。", "作ってあげようか？" },
			{ "うん。", string.Empty }
		},
		{
			{ "ミレリーゲ・アラ・パンナ・コン・イ・ブロッコリ食べたい。", "作ってあげようか？" },
			{ "うん。", string.Empty }
		},
		{
			{ "恋人がクチャラーなんだ…。", "類は友を呼ぶって言わせたいの？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "恋人がクチャラーなんだ…。", "何かできることある？" },
			{ string.Empty, string.Empty }
		},
		{
			{ "昨日2時間しか寝てない。", "なにしてたの？" },
			{ "言えないよ。", string.Empty }
		},
		{
			{ "私天才かも。", "その思考回路がまさにバカ。" },
			{ "そうだね…。", string.Empty }
		},
		{
			{ "学校終わったらケーキ食べたくない？", "当然！" },
			{ string.Empty, string.Empty }
		},
		{
			{ "愛されたい。", "うぬぼれんな。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "愛されたい。", "愛される人になることが先だよね。" },
			{ string.Empty, string.Empty }
		},
		{
			{ "彼氏に浮気された･･･。", "えっ！？マジ？" },
			{ string.Empty, string.Empty }
		}
	};
	// 独り言
	static string[] Hitorigoto =
	{
		"早く帰りたい。",
		"授業だるい。",
		"勉強楽しい！",
		"おなかすいた。",
		"眠いけどがんばろ。",
		"ビーフ・ウェリントン食べたい。",
		"ミレリーゲ・アラ・パンナ・コン・イ・ブロッコリ食べたい。",
		"お昼に何食べようかな。",
		"夕飯に何食べようかな。",
	};

	public void Chat(string str,float distance)
	{
		// This overload does not use ChatTrm and always shows for 15.
		if (str.Length <= 0) { return; }

		SystemManager.Instance.ChatNewText(this.gameObject, str, this.ChatOffsetY, distance, 15f);
	}
	public void Chat(string str, float distance,float time)
	{
		if (str.Length <= 0) { return; }
		if (ChatTrm == null)
		{
			SystemManager.Instance.ChatNewText(this.gameObject, str, this.ChatOffsetY, distance, time);
		}
		else
		{
			// With ChatTrm set, the bubble is anchored to that transform instead of using only the
			// offset.
			SystemManager.Instance.ChatNewText(this.gameObject, str, this.ChatOffsetY, distance, time, ChatTrm);
		}
	}
	public void Chat(string str, float distance, float time,float yadd)
	{
		if (str.Length <= 0) { return; }
		if (ChatTrm == null)
		{
			// yadd is added to the normal offset, e.g. 0.22 + 0.1 puts the bubble at 0.32.
			SystemManager.Instance.ChatNewText(this.gameObject, str, this.ChatOffsetY+ yadd, distance, time);
		}
		else
		{
			SystemManager.Instance.ChatNewText(this.gameObject, str, this.ChatOffsetY + yadd, distance, time, ChatTrm);
		}
	}
	// 中目黒挿入の雑談
	public static string GetChatZatudan(int syurui, int speaker)
	{
		// Zatudan is indexed [entry, row, speaker]; this reads row 0 only, with speaker 0 or 1 and
		// syurui below GetChatZatudanMax().
		return SingletonMonoBehaviour<Localize>.Instance.FindChat(Zatudan[syurui, 0, speaker]);
	}
	public static int GetChatZatudanMax()
	{
		// The first dimension is the number of small-talk entries, the range a caller can pass as
		// syurui.
		return Zatudan.GetLength(0);
	}

	public static string GetChatHitorigoto(int syurui)
	{
		// syurui must be below GetChatHitorigotoMax(); the line is looked up through FindChat
		// before it is returned.
		return SingletonMonoBehaviour<Localize>.Instance.FindChat(Hitorigoto[syurui]);
	}
	public static int GetChatHitorigotoMax()
	{
		return Hitorigoto.GetLength(0);
	}

	/// <summary>
	/// Restores the line saved in Awake and clears every progress flag, but leaves AisatuWait and
	/// the shop trigger flags as they are.
	/// </summary>
	public void Reset()
	{
		this.str_Aisatu = this.str_AisatuBU;
		this.isCharacterSitSaw = false;
		this.isWaitSentaku = false;
		this.isDamaged = false;
		this.isDied = false;
		this.isSaw = false;
		this.isOrdered = false;
	}
	/// <summary>
	/// Copies only the fields listed here. Strings and arrays are copied by reference, so both
	/// components share the same line arrays. str_Sentaku, str_SentakuTitie, str_Info, TalkOther,
	/// the shop triggers and the serialized event references keep this instance's values.
	/// </summary>
	public void DeepCopy(ChatEvent ce)
	{
        this.Like1OverAisatu = ce.Like1OverAisatu;
        this.ForCatAtSchool = ce.ForCatAtSchool;
		this.ForChildAtSchool = ce.ForChildAtSchool;
		this.ForCat = ce.ForCat;
		this.ForChild = ce.ForChild;
		this.ForTime = ce.ForTime;

		this.str_Aisatu = ce.str_Aisatu;
		// Copying the backup too means a later Reset restores the source's saved line, not this
		// instance's Awake copy.
		this.str_AisatuBU = ce.str_AisatuBU;
        this.str_Thankyou = ce.str_Thankyou;
        this.str_SitNearTalk = ce.str_SitNearTalk;
        this.str_NGPlaceNear = ce.str_NGPlaceNear;
        this.str_HatePlayer = ce.str_HatePlayer;
        this.str_Damage = ce.str_Damage;
        this.str_DamageHot = ce.str_DamageHot;
        this.str_Attack = ce.str_Attack;
        this.str_Die = ce.str_Die;
        this.ShopMember = ce.ShopMember;
        this.ComeNearTalk = ce.ComeNearTalk;
        this.SitNearTalk = ce.SitNearTalk;
        this.SitNearOrder = ce.SitNearOrder;
        this.isCharacterSitSaw = ce.isCharacterSitSaw;
        this.isWaitSentaku = ce.isWaitSentaku;
        this.isDamaged = ce.isDamaged;
        this.isDied = ce.isDied;
        this.isSaw = ce.isSaw;
        this.isOrdered = ce.isOrdered;
        this.AllowAddOrder = ce.AllowAddOrder;
        this.ChatOffsetY = ce.ChatOffsetY;
        this.distance = ce.distance;
        // The repeat timer is copied as well, so the copy keeps the source's place in the wait
        // between greetings.
        this.AisatuWait = ce.AisatuWait;
    }
}
