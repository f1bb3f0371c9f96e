/*
 * Turns vehicle collisions into damage and chat lines. OnCollisionEnter filters each hit by
 * friendly fire, visibility, enabled state and attack layer, and knocks riders off enabled
 * Segways. It then plays an impact sound and a random driver line, at most once per half second,
 * and schedules a passenger line one second later. Damage is the squared relative speed, passed to
 * the inherited Collide unless AlwaysON is off and the vehicle is weakly hit, kinematic, idle or
 * slow. AttackSwitch toggles attacks and colliders, and SetAttacker and ChatOFF change who speaks.
 */
using EVP;
using UnityEngine;

using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Demo;
using Opsive.ThirdPersonController.Abilities;

public class CarAttack : DestructableS
{
    [SerializeField] [Tooltip("The layers that the melee attack can hit")] protected LayerMask m_AttackLayer;
    /// <summary>
    /// AlwaysON skips the on-screen check and all of the low-speed damage filters.
    /// </summary>
    [SerializeField] bool AlwaysON;
    [SerializeField] [Tooltip("Should the projectile be destroy when it collides with another object?")]
    protected bool m_DestroyOnCollision;
    [SerializeField] protected AudioClip m_DefaultImpactSound;
    public string ImpactSoundName;
    /// <summary>
    /// Gates attacks without disabling the component; AttackSwitch sets it together with the
    /// colliders.
    /// </summary>
    [SerializeField] private bool ON = true;
    private float m_LastAttackTime;
    private System.Collections.Generic.HashSet<Health> m_HitList = new System.Collections.Generic.HashSet<Health>();
    private Vector3 m_LocalPosition;
    /// <summary>
    /// Attacker passed to Collide and owner of the driver ChatEvent; Start falls back to this
    /// object when it is unset.
    /// </summary>
    [SerializeField] private GameObject m_Originator;
    EVP.VehicleController m_VehicleController;
    AICarDriver m_AICarDriver;
    RideableObject m_RidableObject;
    RigidbodyCharacterController m_RigidbodyCC;
    Rigidbody m_Rigidbody;
    Collider[] m_Colliders;
    /// <summary>
    /// Holds the Time.time of the last impact sound, which serves as a half-second cooldown.
    /// </summary>
    float FrameCnt;
    ChatEvent m_ChatEvent;
    public ChatEvent Passenger_ChatEvent;
    /// <summary>
    /// Passenger ChatOffsetY saved before PassengerChat lowers it to -0.5; ChatOFF writes it back.
    /// </summary>
    float PassengerChatOffsetYBU;
    private int Sex = -1;        //-1はオブジェクトに設定されてない
    IsRendered m_IsRender;
    /// <summary>
    /// For the player's car, insults play only when the saved CarInsult setting is on; otherwise
    /// polite lines play.
    /// </summary>
    [HideInInspector] public bool isPlayer;
    /// <summary>
    /// Set in Start when the object's name contains Car(AI); such cars use their own set of lines.
    /// </summary>
    bool isAIPatocar;

    void Start()
    {
        m_VehicleController = GetComponent<EVP.VehicleController>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_AICarDriver = GetComponent<AICarDriver>();
        if (m_Originator == null) {
            m_Originator = this.gameObject;
        }
        m_Colliders = gameObject.GetComponents<Collider>();
        m_RidableObject = GetComponent<RideableObject>();
        // The controller is fetched only for rideable objects, because the Moving filter reads it
        // only when m_RidableObject exists.
        if (m_RidableObject != null) {
            m_RigidbodyCC = GetComponent<RigidbodyCharacterController>();
        }
        m_IsRender = GetComponentInChildren<IsRendered>();
        if (m_IsRender == null) GetComponent<IsRendered>();

        if (name.IndexOf("Car(AI)") >= 0) {
            isAIPatocar = true;
        }
    }
    /// <summary>
    /// Sets ON from m_on and each collider found in Start from col_on; before Start runs,
    /// m_Colliders is null and only ON changes.
    /// </summary>
    public void AttackSwitch(bool m_on, bool col_on) {
        ON = m_on;
        if (m_Colliders != null) {
            for (int i = 0; i < m_Colliders.GetLength(0); i++) {
                m_Colliders[i].enabled = col_on;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // With friendly fire off, hits on objects tagged Character 1 are dropped before any other
        // check.
        if (!SaveGameManager.Instance.FriendlyFire && collision.gameObject.CompareTag("Character 1")) {
            return;
        }
        
        if (!AlwaysON) {
            if (!m_IsRender._isRendered) return;
        }

        // Every later effect needs the component enabled, ON set and the other object's layer
        // inside m_AttackLayer.
        if (this.enabled && ON && Utility.InLayerMask(collision.gameObject.layer, m_AttackLayer))
        {
            Debug.Log("CarAttack " + this.name + " col" + collision.collider.tag);

            //セグウェイの転倒処理
            if (collision.gameObject.CompareTag("Segway")) {
                SegwayController segway = collision.gameObject.GetComponent<SegwayController>();
                if (segway.enabled) {  //有効化されてるときだけ
                    if (segway.RidingCharacter != null) {
                        GameObject rider = segway.RidingCharacter;
                        rider.GetComponent<SegwayRide>().StopAbility();
                        rider.GetComponent<RagdollGenerater>().RagdollON(5f);
                        rider.GetComponent<Rigidbody>().AddForce(new Vector3(0, 10, 0), ForceMode.Impulse);
                    }
                }
            }

            AudioClip sound = m_DefaultImpactSound;
            //音を鳴らす
            if (sound != null && Time.time - FrameCnt > 0.5f)
            {
                FrameCnt = Time.time;
                AudioSource.PlayClipAtPoint(sound, collision.gameObject.transform.position, SingletonMonoBehaviour<SoundManager>.Instance.volume.se);

                if (m_Originator != null) {
                    // Driver lines need a collider tagged Car, but the passenger line is scheduled
                    // for any hit that passes the cooldown.
                    if (collision.collider.CompareTag("Car")) {
                        // Fetched lazily, because ChatOFF clears it.
                        if (m_ChatEvent == null) m_ChatEvent = m_Originator.GetComponent<ChatEvent>();
                        if (m_ChatEvent != null) {
                            //どのキャラか判定
                            if (Sex == -1) Sex = m_ChatEvent.GetComponent<CharacterStatus>().Sex;
                            if (isAIPatocar) {
                                // Random.Range with integers excludes its upper bound, so indices
                                // run 0–2 here, 0–9 for insults and 0–8 for polite lines.
                                int patoNum = Random.Range(0, 3);
                                if (patoNum == 0) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("車を止めろ！ひくぞ！"), 8f, 3f);
                                if (patoNum == 1) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("あきらめろ！はねるぞ！"), 8f, 3f);
                                if (patoNum == 2) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("交通ルールを守りましょう！"), 8f, 3f);
                            }
                            else {
                                // Insults play for every non-player car, and for the player's car
                                // only when CarInsult is on.
                                if (SaveGameManager.Instance.CarInsult || !isPlayer) {
                                    int insultNum = Random.Range(0, 10);
                                    if (insultNum == 0) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("何やってんだテメー！"), 8f, 3f);
                                    if (insultNum == 1) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("どこに目つけてんだー！"), 8f, 3f);
                                    if (insultNum == 2) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ふざけんじゃねーぞ！"), 8f, 3f);
                                    if (insultNum == 3) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ジャマだ！どけ！"), 8f, 3f);
                                    if (insultNum == 4) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("オラオラァーッ！"), 8f, 3f);
                                    if (insultNum == 5) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("前見て走れコノヤロー！"), 8f, 3f);
                                    if (insultNum == 6) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("チッ！"), 8f, 3f);
                                    if (insultNum == 7) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("しばくぞゴルァ！"), 8f, 3f);
                                    if (insultNum == 8) {
                                        if (Sex == 0) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("俺を誰だと思ってるんだ！？"), 8f, 3f);
                                        if (Sex == 1) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("私を誰だと思ってるんだ！？"), 8f, 3f);
                                    }
                                    if (insultNum == 9) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("誰に向かって言ってんだ？"), 8f, 3f);
                                }
                                else {  //良い態度の場合
                                    int politeNum = Random.Range(0, 9);
                                    if (politeNum == 0) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("おっと、ごめんね。"), 8f, 3f);
                                    if (politeNum == 1) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ごめん、わざとじゃないんだ。"), 8f, 3f);
                                    if (politeNum == 2) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("あはは、ぶつけちゃった。"), 8f, 3f);
                                    if (politeNum == 3) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("あーあ、ぶつけちゃったねえ！"), 8f, 3f);
                                    if (politeNum == 4) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ごめん、気にしないで！"), 8f, 3f);
                                    if (politeNum == 5) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ごめん、忘れて！"), 8f, 3f);
                                    if (politeNum == 6) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("平気平気、でしょ！？"), 8f, 3f);
                                    if (politeNum == 7) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("あはは、ごめんね。"), 8f, 3f);
                                    if (politeNum == 8) m_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ただのかすり傷だよ。"), 8f, 3f);
                                }
                            }
                        }
                    }
                    // The passenger reacts one second after the driver; PassengerChat does nothing
                    // if no passenger is set by then.
                    Invoke("PassengerChat", 1f);
                }
                
            }
            // Damage is the squared relative speed. A 5 m/s impact gives 25, and anything under
            // about 1.73 m/s falls below the threshold of 3.
            m_DamageAmount = collision.relativeVelocity.sqrMagnitude;

            if (!AlwaysON) {
                // Without AlwaysON, damage is skipped for weak hits, kinematic vehicles, throttle
                // within ±0.1, AI cars below speed 10, or rideables that are not moving. Sound and
                // chat above still play.
                if (m_DamageAmount < 3f
                    || (m_VehicleController != null && m_Rigidbody.isKinematic == true)        //艦隊表示中を避ける
                    || (m_VehicleController != null && (m_VehicleController.throttleInput <= 0.1f && m_VehicleController.throttleInput >= -0.1f))   // 低速処理を避ける
                    || (m_AICarDriver != null && m_AICarDriver.GetCurrentSpeed() < 10f)
                    || (m_RidableObject != null && m_RigidbodyCC.Moving == false)
                    ) {
                    return;
                }
            }

            // Only the first contact point and its normal are passed on, with m_Originator as the
            // attacker.
            Collide(m_Originator, collision.transform, collision.contacts[0].point, collision.contacts[0].normal, m_DestroyOnCollision);
        }
    }
    private void PassengerChat() {
        if (Passenger_ChatEvent != null) {
            // The offset is saved only when it is not already -0.5, so repeated hits keep the
            // first saved value for ChatOFF.
            if (Passenger_ChatEvent.ChatOffsetY != -0.5f) {
                PassengerChatOffsetYBU = Passenger_ChatEvent.ChatOffsetY;
                Passenger_ChatEvent.ChatOffsetY = -0.5f;
            }
            // Indices run 0–5, and only index 4 passes 3f instead of 2f as its last argument.
            int passengerNum = Random.Range(0, 6);
            if (passengerNum == 0) Passenger_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ちゃんと運転して！"), 8f, 2f);
            if (passengerNum == 1) Passenger_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ちょっと、何してんの！？"), 8f, 2f);
            if (passengerNum == 2) Passenger_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ぎゃっ！停めて―！！"), 8f, 2f);
            if (passengerNum == 3) Passenger_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("何てことすんの！？"), 8f, 2f);
            if (passengerNum == 4) Passenger_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ヒィー！！"), 8f, 3f);
            if (passengerNum == 5) Passenger_ChatEvent.Chat(SingletonMonoBehaviour<Localize>.Instance.FindDamage("ぐひっ！殺す気！？"), 8f, 2f);

        }
    }

    /// <summary>
    /// Sets the originator of the attack. The originator won't be affected by the attack.
    /// </summary>
    /// <param name="gobj">The originator of the attack.</param>
    public void SetAttacker(GameObject gobj)
    {
        // Unlike Start's fallback, a null argument leaves m_Originator null, which skips all chat
        // and passes null to Collide; m_ChatEvent keeps its old value in that case.
        m_Originator = gobj;
        if (gobj != null) {
            m_ChatEvent = m_Originator.GetComponent<ChatEvent>();
        }
    }
    public GameObject GetAttacker() { return m_Originator; }

    //他の人に乗った際や離れる際の処理はここで
    public void ChatOFF() {
        if (Passenger_ChatEvent != null) {
            // If PassengerChat never ran, the saved value is still its default of 0, and 0 is what
            // gets written back.
            Passenger_ChatEvent.ChatOffsetY = PassengerChatOffsetYBU;
            Passenger_ChatEvent = null;
        }

        // Clearing these makes the next Car hit look up both the ChatEvent and Sex again from
        // m_Originator.
        m_ChatEvent = null;
        Sex = -1;
    }
}
