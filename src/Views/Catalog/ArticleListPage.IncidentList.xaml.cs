/*
 * Creates an incident-list view model and makes it the page's binding context, so the bindings in
 * the page's markup read from it.
 */
using System;
using Belvevel.Ops.ViewModels.Catalog;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleListPage : ContentPage
    {
        private ViewModels.IncidentListViewModel IncidentListViewModel;

        public ArticleListPage()
        {
#pragma warning disable CS0436 // Type conflicts with imported type
            IncidentListViewModel = new ViewModels.IncidentListViewModel();
#pragma warning restore CS0436 // Type conflicts with imported type
            InitializeComponent();
            // Set after InitializeComponent, so the controls built from the markup inherit this
            // view model.
            this.BindingContext = IncidentListViewModel;
        }

    }
}
