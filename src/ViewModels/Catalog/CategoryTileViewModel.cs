using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Catalog
{
    /// <summary>
    /// Loads the template categories once, when the home screen is built.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CategoryTileViewModel : BaseViewModel
    {
        public CategoryTileViewModel()
        {
            CategorySelectedCommand = new Command(async obj => await CategorySelected(obj as Category));
            LoadCategories();
        }

        public ObservableCollection<Category> Categories { get; } = new ObservableCollection<Category>();

        public Command CategorySelectedCommand { get; set; }

        async void LoadCategories()
        {
            try
            {
                var result = await BelvevelRestService.GetCategories(new TemplateSearch());
                result.Items.ForEach(Categories.Add);
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }

        Task CategorySelected(Category category)
        {
            return Task.CompletedTask;
        }
    }
}
