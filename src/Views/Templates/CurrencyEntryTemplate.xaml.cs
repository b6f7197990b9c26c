/*
 * Exposes a bindable IsReadOnly flag on the currency entry template and forwards each change to
 * the inner numericEntry control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrencyEntryTemplate : TemplateBase
    {
		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}
		/// <summary>
		/// The default is false. Setting the default or an unchanged value does not raise the
		/// callback, so numericEntry keeps its own setting until a different value arrives.
		/// </summary>
		public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create("IsReadOnly", typeof(bool), typeof(CurrencyEntryTemplate), false, propertyChanged: OnIsReadOnlyPropertyChanged);
		static void OnIsReadOnlyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// If numericEntry is still null, the new value is dropped and is not applied later.
			var entry = (bindable as CurrencyEntryTemplate)?.numericEntry;
			if (entry != null)
				entry.IsReadOnly = (bool)newValue;
		}

		public CurrencyEntryTemplate()
        {
            InitializeComponent();
        }
    }
}
