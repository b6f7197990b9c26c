/*
 * A Xamarin.Forms template view that exposes a bindable IsReadOnly flag and turns it into the
 * enabled state of its picker element: setting IsReadOnly to true disables the picker, and setting
 * it to false enables it again.
 */
using Syncfusion.XForms.ComboBox;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropDownEntryTemplate : TemplateBase
    {

        /// <summary>
        /// Defaults to false, so the picker starts out enabled. The change callback pushes each new
        /// value onto the picker.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(
           nameof(IsReadOnly), typeof(bool), typeof(DropDownEntryTemplate), false, propertyChanged: OnIsReadOnlyPropertyChanged);

            public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public DropDownEntryTemplate()
        {
            InitializeComponent();

            BindingContextChanged += OnBindingContextChanged;
        }
        
        private void OnBindingContextChanged(Object sender, EventArgs e)
        {
        }

        private static void OnIsReadOnlyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var template = bindable as DropDownEntryTemplate;
            // Does nothing if the bindable is not this template or if its picker has not been
            // assigned yet.
            if (template?.picker != null)
                template.picker.IsEnabled = !(bool)newValue;
        }
    }
}
