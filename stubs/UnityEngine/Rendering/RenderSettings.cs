// Stand-in for UnityEngine's RenderSettings, QualitySettings and ScreenCapture (nothing is drawn): they keep what is set; a screenshot is written as a black PNG.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }

    public static class ScreenCapture
    {
        // Nothing is drawn here, so the capture is a black image of Screen's size; a relative name is
        // written under persistentDataPath, as on the phones the game ships for.
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            Texture2D shot = CaptureScreenshotAsTexture(superSize);
            string path = System.IO.Path.IsPathRooted(filename) ? filename : System.IO.Path.Combine(Application.persistentDataPath, filename);
            string dir = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllBytes(path, shot.EncodeToPNG());
        }

        public static Texture2D CaptureScreenshotAsTexture(int superSize = 1)
        {
            int k = Mathf.Max(1, superSize);
            Texture2D shot = new Texture2D(Mathf.Max(1, Screen.width * k), Mathf.Max(1, Screen.height * k), TextureFormat.RGBA32, false);
            Color[] black = new Color[shot.width * shot.height];
            for (int i = 0; i < black.Length; i++) black[i] = Color.black;
            shot.SetPixels(black);
            shot.Apply();
            return shot;
        }
    }
}
