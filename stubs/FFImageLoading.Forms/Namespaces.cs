// Stand-in for a namespace the app imports but uses nothing from (not served here): a placeholder so the import compiles.
namespace Plugin.Media.Abstractions { internal static class Placeholder { } }
