// Stand-in for UnityEngine.Screen and SleepTimeout: a fixed 1920x1080 screen that the host may resize.
namespace UnityEngine
{
    public static class Screen
    {
        static int w = 1920, h = 1080;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
