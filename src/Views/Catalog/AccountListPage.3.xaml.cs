using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountListPage : ContentPage, IPickList
	{
		/// <summary>
		/// Page markup supplies the list template; this class adds no logic beyond loading it.
		/// </summary>
		public AccountListPage()
		{
			// Must run first so XAML-named elements exist before any use.
			InitializeComponent();
		}
	}
}
