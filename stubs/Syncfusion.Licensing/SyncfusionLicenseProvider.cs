// Stand-in for Syncfusion's licence registration (not served here): keeps the app's call; it checks no key, makes none and grants nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) { }
    }
}
