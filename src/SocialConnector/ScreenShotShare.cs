/*
 * Takes a screenshot, waits until the image file exists, then shares it with a hashtag text
 * through SocialConnector and turns a canvas back on through SystemManager. Instance is set on
 * Awake, so the last awakened component is the one other code reaches.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace SocialConnector
{
    public class ScreenShotShare : MonoBehaviour
    {
        public static ScreenShotShare Instance;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            
        }

        public void StartScreenShot()
        {
            StartCoroutine(_Share());
        }

        public IEnumerator _Share()
        {
            string imgPath = Application.persistentDataPath + "/image.png";
            // Removes the previous image so the wait loop below cannot end early on an old file.
            File.Delete(imgPath);
            // The capture is written asynchronously, which is why the loop polls once per frame.
            ScreenCapture.CaptureScreenshot("image.png");
            while (!File.Exists(imgPath))
            {
                yield return null;
            }

            string tweetText = " #SAKURA_School_Simulator ";
            // When the current language is "Chinese", the alternative hashtag text is used
            // instead.
            if (SingletonMonoBehaviour<Localize>.Instance.CurrentLanguage == "Chinese")
            {
                tweetText = " #サクラスクールシミュレーター ";
            }
            string tweetURL = string.Empty;
            SocialConnector.Share(tweetText, tweetURL, imgPath);
            SystemManager.Instance.SousaCanvasActive(true);
        }
    }
}
