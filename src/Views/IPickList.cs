/*
 * Declares a read-only SelectedItem and a method that takes a Command for item selection.
 */
using Xamarin.Forms;
namespace Belvevel.Ops.Views
{
    public interface IPickList
    {
        object SelectedItem { get; }
        void SetPickListModeCommand(Command itemSelectedCommand);
    }
}
