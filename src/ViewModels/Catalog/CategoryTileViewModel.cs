/*
 * Fetches the template categories as soon as the model is built and shows each as a tile.
 * Selecting a tile fetches that category's document templates and pushes them onto the suggestion
 * page. Both calls catch their own errors and show them in an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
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
            // A tapped item that is not a Category arrives as null.
            CategorySelectedCommand = new Command(async obj => await CategorySelected(obj as Category));
            // Async void: the constructor returns before the categories arrive, and each one
            // appears through the observable collection as it is added.
            LoadCategories();
        }

        public ObservableCollection<Category> Categories { get; } = new ObservableCollection<Category>();

        public Command CategorySelectedCommand { get; set; }

        /// <summary>
        /// Errors cannot reach a caller from async void, so they are caught here and shown.
        /// </summary>
        async void LoadCategories()
        {
            try
            {
                var result = await BelvevelRestService.GetCategories(new TemplateSearch());
                // ForEach is the Xamarin.Forms.Internals extension, adding each category in server
                // order.
                result.Items.ForEach(Categories.Add);
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }

        // The category's templates open in the suggestion list, where one starts a new requisition.
        async Task CategorySelected(Category category)
        {
            try
            {
                // Only templates in the selected category are requested, with no paging set on the
                // search.
                var templates = await BelvevelRestService.GetDocumentTemplates(new TemplateSearch { CategoryId = category.Id });
                // The category name becomes the pushed page's title.
                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template
                {
                    Name = category.Name,
                    PageName = "Views.Navigation.SuggestionPage",
                    Model = templates.Items
                }));
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }
    }
}
