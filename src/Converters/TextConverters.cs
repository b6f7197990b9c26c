using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Belvevel.Ops.Converters
{
    /// <summary>
    /// Value: whether the entry has focus; parameter: the entry. True (show the warning) once the
    /// entry has lost focus holding text that is not a valid e-mail address.
    /// </summary>
    public class StringToBooleanConverter : IValueConverter
    {
        static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (parameter as Entry)?.Text;
            return !(value is bool && (bool)value) && !string.IsNullOrWhiteSpace(text) && !Email.IsMatch(text.Trim());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A caption holding HTML tags is shown as HTML, any other as plain text.</summary>
    public class LabelTextTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Regex.IsMatch(value as string ?? "", "<[a-zA-Z/][^>]*>") ? TextType.Html : TextType.Text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A message type (enum or name) to the text shown for it, words split at capitals.</summary>
    public class StringToMessageTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Regex.Replace(value?.ToString() ?? "", "(?<=[a-z])(?=[A-Z])", " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A month number (1-12) to its name in the parameter's date format (default "MMM").</summary>
    public class IntToDateFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int month;
            if (value == null || !int.TryParse(value.ToString(), out month) || month < 1 || month > 12)
                return value?.ToString();
            return new DateTime(2000, month, 1).ToString(parameter as string ?? "MMM", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A scheduled time still ahead is Green (on time), one already past is Red.</summary>
    public class DatetimeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time;
            if (value is DateTime) time = (DateTime)value;
            else if (!DateTime.TryParse(value?.ToString(), culture, DateTimeStyles.None, out time)) return Color.Default;
            return BooleanToColorConverter.Find(time >= DateTime.Now ? "Green" : "Red");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
