/*
 * Builds the settings page from its compiled XAML and attaches a new SettingsViewModel as its
 * binding context.
 */
#pragma warning disable CS1591

namespace Belvevel.Ops.Views.Navigation {
    /// <summary>
    /// SettingsPage
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers=true)]
    public partial class SettingsPage : global::Xamarin.Forms.ContentPage {
        
	        public SettingsPage ()
		{
			this.InitializeComponent ();
			// Set after InitializeComponent, so the controls created from the XAML already exist
			// and inherit this view model for their bindings.
			this.BindingContext = new Belvevel.Ops.ViewModels.Navigation.SettingsViewModel();
		}
    }
}
