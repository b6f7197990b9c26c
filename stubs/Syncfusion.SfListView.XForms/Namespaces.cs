// Stand-in for a namespace the app imports but uses nothing from (not served here): a placeholder so the import compiles.
namespace Syncfusion.XForms.ListView { internal static class Placeholder { } }
