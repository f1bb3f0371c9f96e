// Stand-in for Unity's engine core (engine not available here): Application facts of a Linux player and paths.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        // stand-in: the last URL passed to OpenURL, and whether Quit was called
        public static string lastOpenedURL;
        public static bool isQuitting;

        /// <summary>
        /// Unity reads these from the player settings; here they are fixed values, and platform is
        /// always LinuxPlayer.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "SchoolLife"; } }
        public static string companyName { get { return "DefaultCompany"; } }
        public static string identifier { get { return "com." + companyName + "." + productName; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", companyName, productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // Unlike Unity, nothing is opened; the URL is only recorded.
            lastOpenedURL = url;
        }

        public static void Quit()
        {
            Quit(0);
        }

        public static void Quit(int exitCode)
        {
            // The exit code is ignored and the process keeps running; Quit only sends
            // OnApplicationQuit to behaviours, once, until ResetStandIn.
            if (isQuitting)
            {
                return;
            }
            isQuitting = true;
            foreach (Object o in Engine.FindObjects(typeof(MonoBehaviour)))
            {
                Messages.Call(o, "OnApplicationQuit");
            }
        }

        internal static void ResetStandIn()
        {
            lastOpenedURL = null;
            isQuitting = false;
        }
    }
}
