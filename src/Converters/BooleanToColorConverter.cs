using System;
using System.Globalization;
using Xamarin.Forms;

namespace Belvevel.Ops.Converters
{
    /// <summary>
    /// A bool picks one of two theme colours; the parameter is the index of the scheme
    /// (0 login field focus, 2 warning shown, 3 form field focus, 5 enabled). Any other value
    /// (a Status enum or its name) maps to the colour of that status, whatever the index.
    /// </summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool on)
            {
                int scheme;
                int.TryParse(parameter?.ToString(), out scheme);
                switch (scheme)
                {
                    case 0: return Find(on ? "Gray-White" : "Transparent");
                    case 2: return Find(on ? "Red" : "Gray-300");
                    case 5: return Find(on ? "Green" : "Gray-600");
                    default: return Find(on ? "PrimaryColor" : "Gray-300");
                }
            }
            switch (value?.ToString())
            {
                case "Completed": case "Approved": return Find("Green");
                case "Processing": case "Onboarding": case "Signed": return Find("PrimaryColor");
                case "Submitted": return Find("Link");
                case "Disabled": return Find("Red");
                default: return Find("Gray-600");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static object Find(string key)
        {
            object color;
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out color) ? color : Color.Default;
        }
    }
}
