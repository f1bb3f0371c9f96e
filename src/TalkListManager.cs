/*
 * Holds the serialized talk phrases and publishes the last-awakened instance through the static
 * Instance set in Awake.
 */
using UnityEngine;
using Databox;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using System.Xml.Schema;

public class TalkListManager : MonoBehaviour
{

    public static TalkListManager Instance;

    //褒めるワード
    [SerializeField] string[] Compliment;
    //けなすワード
    [SerializeField] string[] Belittle;
    //お金ある？
    [SerializeField] string GivemeMoney;
    //告白ワード
    [SerializeField] string Confess;

    private void Awake() {
        Instance = this;
    }


}
