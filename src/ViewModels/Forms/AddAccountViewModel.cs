using Belvevel.Ops.Models;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Forms
{
    /// <summary>
    /// The account form: its entries edit the Account it is given, which the hosting page's OK
    /// handler then saves.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AddAccountViewModel : BaseViewModel
    {
        public AddAccountViewModel(object model)
        {
            Item = model as Account;
        }

        public Account Item { get; }
    }
}
