/*
 * ColorAnimeStart records the Image's current colour channels and a loop count, then enables the
 * component. Update counts the loop down once per frame and switches the component off when the
 * count reaches zero, so a loop of 3 ends on the third frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour
{

    private bool ColorAnime;
    private float rm;
    private float gm;
    private float bm;
    private float am;
    private int loop;


    void Start()
    {

    }

    void Update()
    {
        if (ColorAnime)
        {
            loop--;
            if (loop == 0)
            {
                ColorAnime = false;
                enabled = false;
            }

        }
    }

    public void ColorAnimeStart(float r, float g, float b, float a, float speed, int loop)
    {
        Image image = GetComponent<Image>();
        rm = image.color.r;
        gm = image.color.g;
        bm = image.color.b;
        am = image.color.a;
        this.loop = loop;
        ColorAnime = true;
        enabled = true;
    }
}
