// Stand-ins for namespaces the app imports but uses nothing from (not served here): one placeholder each so the imports compile.
namespace Syncfusion.XForms.PopupLayout { internal static class Placeholder { } }
namespace Syncfusion.SfMaps.XForms { internal static class Placeholder { } }
namespace SignaturePad.Forms { internal static class Placeholder { } }
namespace Plugin.Permissions { internal static class Placeholder { } }
namespace Plugin.Permissions.Abstractions { internal static class Placeholder { } }
