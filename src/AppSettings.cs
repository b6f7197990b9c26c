namespace Belvevel.Ops
{
    /// <summary>
    /// Layout values the platform may change; the safe area is off unless a head enables it.
    /// </summary>
    public class AppSettings
    {
        public static AppSettings Instance { get; } = new AppSettings();
        public double SafeAreaHeight { get; set; }
        public bool IsSafeAreaEnabled { get; set; }
    }
}
