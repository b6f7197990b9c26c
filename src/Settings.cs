namespace Belvevel.Ops
{
    /// <summary>
    /// App-wide settings. WebApiBaseUrl is given by the platform head at start and must end with "/".
    /// The licence key is left empty: no key ships with the app.
    /// </summary>
    public static class Settings
    {
        public static string WebApiBaseUrl { get; set; }
        public static int DefaultPageSize { get; set; } = 10;
        public static string SyncFusionLicenseKey { get; set; } = string.Empty;
        public static bool RefreshParentView { get; set; }
        /// <summary>
        /// Set on the settings tab: the requisition lists show every user's records, or only the
        /// signed-in user's.
        /// </summary>
        public static bool ShowAllRequisitions { get; set; }
    }
}
