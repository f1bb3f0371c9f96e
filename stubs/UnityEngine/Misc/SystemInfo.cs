// Stand-in for UnityEngine.SystemInfo and DeviceType: plain values of a desktop PC, which hosts and tests may change.
using System;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "PC";
        public static string deviceName { get; set; } = "PC";
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
        public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";
        public static int systemMemorySize { get; set; } = 8192;
        public static int graphicsMemorySize { get; set; } = 2048;
        public static string operatingSystem { get; set; } = Environment.OSVersion.VersionString;
        public static int processorCount { get; set; } = Environment.ProcessorCount;
    }
}
