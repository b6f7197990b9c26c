/*
 * Keeps a list page's filter text and filter column in step with its view model. It reloads the
 * view model's items when the page appears with an empty list or a set refresh flag, and on
 * pull-to-refresh. Each reload resets the items before running the load command.
 */
using System;
using Belvevel.Ops.ViewModels.Catalog;
namespace Belvevel.Ops.Views.Catalog
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ArticleListPage : Xamarin.Forms.ContentPage
    {
        public ArticleListPage()
        {
            InitializeComponent();
        }

        public string FilterTextValue
        {
            get => this.GetValue(FilterTextProperty).ToString();
            set
            {
                this.SetValue(FilterTextProperty, value);
                // Also pushes the value into the view model, so a direct set and a callback-driven
                // set both reach its filter.
                this.viewModel.FilterText = value;
            }
        }

        public string FilterColumnValue
        {
            get => this.GetValue(FilterColumnProperty).ToString();
            set
            {
                this.SetValue(FilterColumnProperty, value);
                this.viewModel.FilterColumn = value;
            }
        }

        /// <summary>
        /// Routes the new value through FilterTextValue, so the view model gets it along with the
        /// stored property value.
        /// </summary>
        private static void FilterTextPropertyChanged(Xamarin.Forms.BindableObject bindable, object oldValue, object newValue)
        {
            ((ArticleListPage)bindable).FilterTextValue = newValue.ToString();
        }

        private static void FilterColumnPropertyChanged(Xamarin.Forms.BindableObject bindable, object oldValue, object newValue)
        {
            ((ArticleListPage)bindable).FilterColumnValue = newValue.ToString();
        }

        protected override void OnAppearing()
        {
            // If RequisitionItems is null, the lifted comparison is false, so the first batch
            // loads only for an existing empty collection, or again after a save elsewhere set
            // RefreshParentView.
            if (this.viewModel.RequisitionItems?.Count <= 0 || Belvevel.Ops.Settings.RefreshParentView)
            {
                // The reset runs before the load command, so the reload starts from an emptied
                // list.
                this.viewModel.ResetItems();
                this.viewModel.LoadMoreItemsCommand.Execute(null);
                // Cleared after the reload so later appearances keep the loaded list.
                Belvevel.Ops.Settings.RefreshParentView = false;
            }
            base.OnAppearing();
        }

        void PullToRefreshRefreshing(object sender, System.EventArgs e)
        {
            this.pullToRefresh.IsRefreshing = true;
            this.viewModel.ResetItems();
            this.viewModel.LoadMoreItemsCommand.Execute(null);
            pullToRefresh.IsRefreshing = false;
        }
    }
}
