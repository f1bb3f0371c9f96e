// Stand-in for UnityEngine.SystemInfo: plain values of a desktop PC, which hosts and tests may change.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "PC";
        public static int systemMemorySize { get; set; } = 8192;
    }
}
