using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Opsive.ThirdPersonController;

/// <summary>
/// Paged help viewer. Show activates the canvas, hides the operation canvas through SystemManager
/// and shows the current page. NextPage and PrevPage hide that page, step NowPage with wraparound
/// and show the new one, keeping the page number label in sync.
/// </summary>
public class CanvasHelpManager : MonoBehaviour {

    public static CanvasHelpManager Instance;
    [SerializeField] private GameObject[] Pages;
    [SerializeField] private Text PageText;
    [SerializeField] private Text PageMax;
    private int NowPage;
    private int MaxPage;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);    //最初は非表示
        // MaxPage is the last valid index: with 3 pages it is 2, and the label reads "/ 3". Show
        // needs at least one page.
        MaxPage = Pages.GetLength(0) - 1;
        PageMax.text = "/ " + Pages.GetLength(0);
    }
    public void Show() {
        gameObject.SetActive(true);
        SystemManager.Instance.SousaCanvasActive(false);
        Pages[NowPage].SetActive(true);
        PageText.text = (NowPage +1).ToString();
    }
    public void NextPage() {
        Pages[NowPage].SetActive(false);
        NowPage++;
        // With 3 pages, Next from index 2 wraps to 0, and PrevPage wraps from 0 back to MaxPage.
        if (NowPage > MaxPage) {
            NowPage = 0;
        }
        Pages[NowPage].SetActive(true);
        PageText.text = (NowPage + 1).ToString();
    }
    public void PrevPage() {
        Pages[NowPage].SetActive(false);
        NowPage--;
        if (NowPage < 0) {
            NowPage = MaxPage;
        }
        Pages[NowPage].SetActive(true);
        PageText.text = (NowPage + 1).ToString();
    }
}
