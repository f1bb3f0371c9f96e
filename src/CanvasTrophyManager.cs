/*
 * Trophy list canvas. Show sets the scroll drag threshold and enables the object, and every enable
 * refreshes the rows from TrophyManager. Rows are matched to trophies by child order. A row with
 * no matching trophy, or with a skipped trophy, has its parent hidden. Every other row shows a
 * clear check, plus either its localized title or a placeholder while it is a secret trophy that
 * is not yet cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTrophyManager : MonoBehaviour {

    public static CanvasTrophyManager Instance;

    TrophyMissionNameGetScript[] MissionNameGetScripts;
    TrophyMissionClearGetScript[] MissionClearGetScripts;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);    //最初は非表示
    }

    private void OnEnable() {
        // The child lookups run on the first enable only and are reused on later enables.
        if (MissionNameGetScripts == null) MissionNameGetScripts = this.GetComponentsInChildren<TrophyMissionNameGetScript>();
        string strTitle = string.Empty;
        if (MissionClearGetScripts == null) MissionClearGetScripts = this.GetComponentsInChildren<TrophyMissionClearGetScript>();
        for (int i = 0; i < MissionClearGetScripts.GetLength(0); i++) {
            //クリア済みならチェックをつける
            MissionClearGetScripts[i].gameObject.SetActive(TrophyManager.Instance.trophys.GetLength(0) > i && TrophyManager.Instance.trophys[i].Clear);


            if (TrophyManager.Instance.trophys.GetLength(0) <= i || TrophyManager.Instance.trophys[i].Skip) {
                MissionClearGetScripts[i].gameObject.transform.parent.gameObject.SetActive(false);
                continue;
            }

            //トロフィーの名前を表示
            //非表示のやつは未達成なら「???」と表示
            if (!TrophyManager.Instance.trophys[i].Secret || TrophyManager.Instance.trophys[i].Clear) {
                strTitle = SingletonMonoBehaviour<Localize>.Instance.FindKey(TrophyManager.Instance.trophys[i].tID.ToString());
            }
            else {
                strTitle = " ? ? ? ";
            }
            MissionNameGetScripts[i].GetComponent<Text>().text = strTitle;
        }
    }
    public void Show() {
        SystemManager.Instance.SetDragThreshold_ScrollView();
        gameObject.SetActive(true);
    }
}
