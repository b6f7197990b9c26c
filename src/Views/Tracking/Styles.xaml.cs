/*
 * Defines a XAML-backed resource dictionary whose entries are compiled at build time and kept from
 * linker trimming.
 */
namespace Belvevel.Ops.Views.Tracking
{
	using Xamarin.Forms;
	using Belvevel.Ops.Converters;
    
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class Styles : global::Xamarin.Forms.ResourceDictionary
	{
		
		public Styles()
		{
			// Loads the entries from the paired XAML file; without this call the dictionary stays
			// empty.
			this.InitializeComponent();
		}
	}
}
