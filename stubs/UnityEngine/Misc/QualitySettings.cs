// Stand-in for UnityEngine.QualitySettings and ShadowQuality: keeps the quality level and the settings set on it.
using System;

namespace UnityEngine
{
    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public static class QualitySettings
    {
        private static int s_Level = 5;

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static float shadowDistance { get; set; } = 150f;
        public static int antiAliasing { get; set; }
        public static float lodBias { get; set; } = 1f;
        public static int pixelLightCount { get; set; } = 4;

        // Both names reach the same setting: how many top mip levels textures skip.
        public static int globalTextureMipmapLimit { get; set; }

        public static int masterTextureLimit
        {
            get { return globalTextureMipmapLimit; }
            set { globalTextureMipmapLimit = value; }
        }

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_Level = Math.Max(0, Math.Min(names.Length - 1, index));
        }
    }
}
