using Belvevel.Ops.Models;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Forms
{
    /// <summary>
    /// Fills in the given Address in place, so the record holding it keeps the edits; with no
    /// address given, a new one is filled in.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AddAddressViewModel : BaseViewModel
    {
        public AddAddressViewModel(object model)
        {
            Address = model as Address ?? new Address();
        }

        public Address Address { get; }
    }
}
