/*
 * Wraps a XAML-defined calendar date picker in a template whose bindable IsReadOnly flag turns the
 * picker's input off or on.
 */
using Belvevel.Ops.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimeEntryTemplate : TemplateBase
    {
        /// <summary>
        /// Defaults to false, so the picker stays enabled unless a binding sets it read-only.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(TextEntryTemplate), false, 0, null, OnIsReadOnlyPropertyChanged);

        public DateTimeEntryTemplate()
        {
            InitializeComponent();
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        static void OnIsReadOnlyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var template = bindable as DateTimeEntryTemplate;
            // Inverts the new flag onto IsEnabled, so true disables the picker; skipped when the
            // bindable isn't this template or the picker doesn't exist yet.
            if (template?.calendarDatePicker != null)
                template.calendarDatePicker.IsEnabled = !(bool)newValue;
        }
    }
}
