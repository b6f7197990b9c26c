using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Belvevel.Ops.Models;
using System;

namespace Belvevel.Ops.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxEntryTemplate : TemplateBase
	{
        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create("IsReadOnly", typeof(bool), typeof(CheckBoxEntryTemplate), false, Xamarin.Forms.BindingMode.Default, null, OnIsReadOnlyPropertyChanged);


        /// <summary>
		/// IsReadOnly property's purpose is to set the referencing field IsReadOnly or editable.
		/// IsReadOnly=true: this feature will set the field to IsReadOnly. so that user can't enter the text from mobile device.
		/// IsReadOnly=false: this feature will set the field to editable. So that User can enter the text in Mobile device.
		/// </summary>
		public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public CheckBoxEntryTemplate()
		{
			InitializeComponent();
			// The choice is set on each binding context change, because one template instance can
			// be shown for different fields.
			this.BindingContextChanged += OnBindingContextChanged;
            radioGroup.CheckedChanged += RadioGroupCheckedChanged;
        }

        void RadioGroupCheckedChanged(object sender, Syncfusion.XForms.Buttons.CheckedChangedEventArgs e)
        {
            var customField = BindingContext as CustomField;
            // The button's own text is stored, so the field holds "Yes" or "No", which the check
            // on load reads back as the same choice.
            customField.Value = e.CurrentItem.Text;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
		{
			var customField = BindingContext as CustomField;
			// An empty or null stored value leaves both buttons as they are, so a new field starts
			// with no answer picked.
			if (!string.IsNullOrEmpty(customField.Value))
			{
				// The match ignores case, and any other non-empty value selects No.
				if (customField.Value.ToLower() == "yes")
				{
					this.radioButtonYes.IsChecked = true;
					this.radioButtonNo.IsChecked = false;
				}
				else
				{
					this.radioButtonYes.IsChecked = false;
                    this.radioButtonNo.IsChecked = true;
                }
            }
		}

        static void OnIsReadOnlyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var template = bindable as CheckBoxEntryTemplate;
            if (template?.radioGroup != null)
                template.radioGroup.IsEnabled = !(bool)newValue;
        }
    }
}
