/*
 * Resource dictionary whose entries come from its paired XAML, compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Notification {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
	public partial class Styles : global::Xamarin.Forms.ResourceDictionary {
		
		public  Styles() {
			// Loads the XAML-declared resources; without this call the dictionary stays empty.
			this.InitializeComponent();
		}
	}
}
