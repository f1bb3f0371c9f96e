/*
 * Waits destroyAfter seconds, fades the LineRenderer's material color toward clear over about
 * fadeIn seconds, then destroys its GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SkidmarkDestroyer : MonoBehaviour
{
    private float lastTime = 0f;
    private float timeCounter = 0f;
    private LineRenderer myLine;

    public float destroyAfter = 5f;
    public float fadeIn = 5f;

    // Use this for initialization
    void Start()
    {
        if (transform.GetComponent<LineRenderer>())
            myLine = transform.GetComponent<LineRenderer>();


        StartCoroutine(Destroyer());
    }


    IEnumerator Destroyer()
    {
        yield return new WaitForSeconds(destroyAfter);      // ‚±‚ê‚Ù‚Ú’x‚­ˆ—
        lastTime = Time.time;

        Color tempColor = myLine.material.color;
        while (true)
        {
            // –Ş‚·
            timeCounter += Time.time - lastTime;
            // timeCounter adds the game time since the previous frame. Lerp starts from the
            // already faded color each frame, so the fade runs ahead of a straight line, and a t
            // of 1 or more gives fully clear.
            tempColor = Color.Lerp(tempColor, Color.clear, timeCounter / fadeIn);
            myLine.material.color = tempColor;

            // Ends once timeCounter reaches fadeIn, e.g. after about 5 seconds of game time with
            // fadeIn 5.
            if (timeCounter / fadeIn >= 1f)         // “§–¾‚É‚È‚Á‚½‚çI—¹
            {
                break;
            }

            lastTime = Time.time;
            yield return null;      // Ÿ‚Ìƒtƒ[–Ú‚Ü‚Å‘Ò‚Â
        }

        Destroy(this.gameObject);
    }
}
