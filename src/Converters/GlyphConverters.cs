using System;
using System.Globalization;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;

namespace Belvevel.Ops.Converters
{
    /// <summary>
    /// A status to a badge icon: true is Available, false None; a name ("Available", "Away",
    /// "Busy"...) gives the icon of that name, or None.
    /// </summary>
    public class StringToBadgeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BadgeIcon icon;
            if (value is bool) return (bool)value ? BadgeIcon.Available : BadgeIcon.None;
            return Enum.TryParse(value?.ToString(), true, out icon) ? icon : BadgeIcon.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A message or notification type (enum or name) to the glyph stored under that name, looked up
    /// in the resources of the label passed as parameter, then the app's; empty if none.
    /// </summary>
    public class StringToGlyphConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Glyph(value?.ToString(), parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static string Glyph(string key, object label)
        {
            object glyph = null;
            var resources = (label as VisualElement)?.Resources;
            if (string.IsNullOrEmpty(key)) return "";
            if (resources != null && resources.TryGetValue(key, out glyph) || Application.Current != null && Application.Current.Resources.TryGetValue(key, out glyph))
                return glyph as string ?? "";
            return "";
        }
    }

    /// <summary>
    /// A social sign-in id to the glyph of its service: a GUID (Microsoft) gives AzureIcon, any
    /// other id AppleIcon, no id nothing.
    /// </summary>
    public class SocialStringToGlyphConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var id = value as string;
            Guid guid;
            if (string.IsNullOrEmpty(id)) return "";
            return StringToGlyphConverter.Glyph(Guid.TryParse(id, out guid) ? "AzureIcon" : "AppleIcon", parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
