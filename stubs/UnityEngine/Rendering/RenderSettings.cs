// Stand-in for UnityEngine's RenderSettings, QualitySettings and ScreenCapture (nothing is drawn): they keep what is set; a screenshot is written as a black PNG.
namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }
    public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        public static float reflectionIntensity { get; set; } = 1f;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static int globalTextureMipmapLimit { get => masterTextureLimit; set => masterTextureLimit = value; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static float shadowDistance { get; set; } = 150f;
        public static int shadowCascades { get; set; } = 4;
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
        public static float lodBias { get; set; } = 1f;
        public static int maximumLODLevel { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static bool softParticles { get; set; }
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_Level = 5;
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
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
