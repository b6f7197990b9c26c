using System;
using System.Globalization;
using Xamarin.Forms;

namespace Belvevel.Ops.Converters
{
    /// <summary>Negates a bool: shows or enables a view when the bound flag is false.</summary>
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }

    /// <summary>Negates a bool.</summary>
    public class NotConverter : VisibilityConverter
    {
    }

    /// <summary>Shows a view only when the bound flag is true and the signed-in user is an admin.</summary>
    public class SecurityTrimVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value && App.LoginManager?.CurrentUser?.IsAdmin == true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A bool to text; the parameter may give "true text|false text" (default Yes|No).</summary>
    public class BooleanToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var texts = (parameter as string ?? "Yes|No").Split('|');
            return value is bool && (bool)value ? texts[0] : texts[texts.Length - 1];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var texts = (parameter as string ?? "Yes|No").Split('|');
            return string.Equals(value as string, texts[0], StringComparison.OrdinalIgnoreCase);
        }
    }
}
