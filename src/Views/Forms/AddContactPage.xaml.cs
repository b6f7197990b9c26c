/*
 * Backs a contact entry form page. After the XAML loads, it looks up each named input control and
 * stores it in a field, so the page's code can read or set the values. The controls are combo
 * boxes, borderless text entries and calendar date pickers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddContactPage : ContentPage
	{
		/// <summary>
		/// Construction does no setup of its own beyond InitializeComponent.
		/// </summary>
		public AddContactPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Loads the page's XAML, then binds each named element to the field of the same name.
		/// </summary>
		private void __InitComponentRuntime()
		{
			// Must run first, because every FindByName lookup below searches the element tree that
			// this call builds.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Belvevel.Ops.Views.Forms.AddContactPage));
			// Each string must match an x:Name in the XAML exactly, so renaming only one side
			// breaks the lookup.
			TitlePicker = this.FindByName<global::Syncfusion.XForms.ComboBox.SfComboBox>("TitlePicker");
			nameEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("nameEntry");
			emailEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("emailEntry");
			phoneEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("phoneEntry");
			dobDatePicker = this.FindByName<global::Belvevel.Ops.Controls.CalenderDatePicker>("dobDatePicker");
			sinEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("sinEntry");
			genderPicker = this.FindByName<global::Syncfusion.XForms.ComboBox.SfComboBox>("genderPicker");
			msPicker = this.FindByName<global::Syncfusion.XForms.ComboBox.SfComboBox>("msPicker");
			dlEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("dlEntry");
			lpEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("lpEntry");
			dolDatePicker = this.FindByName<global::Belvevel.Ops.Controls.CalenderDatePicker>("dolDatePicker");
			matterEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("matterEntry");
			claimEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("claimEntry");
			insuranceEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("insuranceEntry");
			abadjusterEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("abadjusterEntry");
			adjuster1Entry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("adjuster1Entry");
			ocEntry = this.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>("ocEntry");
		}
	}
}
