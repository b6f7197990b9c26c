using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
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
        readonly Requisition _requisition;

        public CustomFieldListViewModel(object model)
        {
            _requisition = model as Requisition;
            if (_requisition != null)
                CustomFieldItems = new ObservableCollection<CustomField>(_requisition.CustomFields.OrderBy(x => x.Order));

            ViewPdfCommand = new Command(async obj => await OnViewPdfButtonClicked(obj), CanExecuteViewPdfCommand);
            SaveCommand = new Command(async obj => await OnSaveButtonClicked(obj), CanExecuteSaveCommand);
        }

        public ObservableCollection<CustomField> CustomFieldItems
        {
            get => _customFieldItems;
            set { _customFieldItems = value; OnPropertyChanged(nameof(CustomFieldItems)); }
        }

        public ObservableCollection<SfRadialMenuItem> RadialMenuItems { get; protected set; }

        /// <summary>
        /// A requisition's fields follow the requisition: read-only to a user who may not modify it.
        /// </summary>
        public virtual bool IsReadOnly => _requisition != null && !_requisition.IsAuthorizedToModify(App.LoginManager.CurrentUser);

        public virtual string ImageUrl => _requisition?.ImageUrl;

        public Command ViewPdfCommand { get; }

        public Command SaveCommand { get; }

        public virtual void ReloadRadialMenuItems()
        {
        }

        protected virtual bool CanExecuteViewPdfCommand(object arg) => false;

        protected virtual bool CanExecuteSaveCommand(object arg) => !IsReadOnly;

        protected virtual Task OnViewPdfButtonClicked(object obj) => Task.CompletedTask;

        /// <summary>
        /// The items are the model's own field objects, so edits already stand in it: Apply says so
        /// and closes the page (the requisition page saves the requisition).
        /// </summary>
        protected virtual async Task OnSaveButtonClicked(object obj)
        {
            App.Toast(Resources.ChangesApplied, 3000);
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
