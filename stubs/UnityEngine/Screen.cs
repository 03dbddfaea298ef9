// Stand-in for Unity's UnityEngine.Screen, SleepTimeout and ScreenOrientation: a fixed portrait screen 1080 wide.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Width in pixels.
        /// </summary>
        public static int width
        {
            get
            {
                // A fixed value in this stub; Unity reports the current screen or window width in
                // pixels.
                return 1080;
            }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; }

        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }
}
