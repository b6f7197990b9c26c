/*
 * Compiled XAML template exposing a bindable IsReadOnly flag, false by default, that is passed on
 * to its named textEntry control whenever the flag changes, so that the inner entry's editability
 * follows the template's setting.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Belvevel.Ops.Controls;

namespace Belvevel.Ops.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextEntryTemplate : TemplateBase
	{
		/// <summary>
		/// Registered with a change callback, so values set through bindings or SetValue also reach
		/// the inner entry, not only values set through the property wrapper.
		/// </summary>
		public static readonly BindableProperty IsReadOnlyProperty
			= BindableProperty.Create(
				nameof(IsReadOnly),
				typeof(Boolean),
				typeof(TextEntryTemplate),
				false,
				BindingMode.Default,
				null,
				OnIsReadOnlyPropertyChanged);

		public TextEntryTemplate ()
		{
			InitializeComponent ();

		}

		public Boolean IsReadOnly
		{
			get { return (Boolean)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}
        
        static void OnIsReadOnlyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var template = bindable as TextEntryTemplate;
            // The as-cast and null checks skip the update when the bindable is another type or the
            // entry field has not been assigned.
            if (template?.textEntry != null)
                template.textEntry.IsReadOnly = (Boolean)newValue;
        }
	}
}
