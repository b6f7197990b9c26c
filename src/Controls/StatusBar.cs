/*
 * Defines an attached StatusBarStyle value that any bindable object can carry, with Get and Set
 * accessors that XAML and code use to read and write it.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>Attached status bar look requested by a page; platform code reads it.</summary>
    public static class StatusBar
    {
        /// <summary>
        /// An object that never had the value set reads StatusBarStyle.Default.
        /// </summary>
        public static readonly BindableProperty StatusBarStyleProperty =
            BindableProperty.CreateAttached("StatusBarStyle", typeof(StatusBarStyle), typeof(StatusBar), StatusBarStyle.Default);

        public static StatusBarStyle GetStatusBarStyle(BindableObject view)
        {
            return (StatusBarStyle)view.GetValue(StatusBarStyleProperty);
        }

        public static void SetStatusBarStyle(BindableObject view, StatusBarStyle value)
        {
            view.SetValue(StatusBarStyleProperty, value);
        }
    }
}
