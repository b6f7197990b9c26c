using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Syncfusion.SfRadialMenu.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Forms
{
    /// <summary>
    /// Lists custom fields to edit, with a PDF view and a save that derived models fill in. A
    /// requisition model lists its own fields by Order; the constructor reads no overridable
    /// member, since a derived model sets its own state only after it.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CustomFieldListViewModel : BaseViewModel
    {
        ObservableCollection<CustomField> _customFieldItems;

        public CustomFieldListViewModel(object model)
        {
            if (model is Requisition requisition)
                CustomFieldItems = new ObservableCollection<CustomField>(requisition.CustomFields.OrderBy(x => x.Order));

            ViewPdfCommand = new Command(async obj => await OnViewPdfButtonClicked(obj), CanExecuteViewPdfCommand);
            SaveCommand = new Command(async obj => await OnSaveButtonClicked(obj), CanExecuteSaveCommand);
        }

        public ObservableCollection<CustomField> CustomFieldItems
        {
            get => _customFieldItems;
            set { _customFieldItems = value; OnPropertyChanged(nameof(CustomFieldItems)); }
        }

        public ObservableCollection<SfRadialMenuItem> RadialMenuItems { get; protected set; }

        public virtual bool IsReadOnly => false;

        public virtual string ImageUrl => null;

        public Command ViewPdfCommand { get; }

        public Command SaveCommand { get; }

        public virtual void ReloadRadialMenuItems()
        {
        }

        protected virtual bool CanExecuteViewPdfCommand(object arg) => false;

        protected virtual bool CanExecuteSaveCommand(object arg) => true;

        protected virtual Task OnViewPdfButtonClicked(object obj) => Task.CompletedTask;

        /// <summary>
        /// The items are the model's own field objects, so edits already stand in it.
        /// </summary>
        protected virtual Task OnSaveButtonClicked(object obj) => Task.CompletedTask;
    }
}
