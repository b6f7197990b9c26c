/*
 * Adds two two-way bindable string properties for a filter text and a filter column, loads the
 * page's XAML and resolves its named elements into fields, and builds a cell template that holds
 * an add button. __InitComponentRuntime must run before any of those fields is read, and the
 * button template finds its style through FindResourceStyle.
 */
#pragma warning disable XF0001 // XAML compilation will generate code override X.X and partial method X.X because of no declaration or compile condition not met
#pragma warning disable XF0001 // XAML compilation will generate code override X.X and partial method X.X because of no declaration or compile condition not met
#pragma warning disable XF0001 // XAML compilation will generate code override X.X and partial method X.X because of no declaration or compile condition not met
namespace Belvevel.Ops.Views.Catalog {
    using Xamarin.Forms;
    using Syncfusion.XForms.Buttons;
    
    
    public partial class ArticleListPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Registered under the name "FilterTextValue", with an empty-string default. Two-way
        /// binding by default lets a value set on the page flow back to the bound source, and each
        /// change invokes FilterTextPropertyChanged.
        /// </summary>
        public static readonly BindableProperty FilterTextProperty = BindableProperty.Create
            (
                propertyName: "FilterTextValue",
                returnType: typeof(string),
                declaringType: typeof(ArticleListPage),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanging: null,
                propertyChanged: FilterTextPropertyChanged,
                coerceValue: null,
                defaultValueCreator: null
            );
        
        /// <summary>
        /// Uses the same pattern as FilterTextProperty, registered as "FilterColumnValue", and each
        /// change invokes FilterColumnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty FilterColumnProperty = BindableProperty.Create
            (
                propertyName: "FilterColumnValue",
                returnType: typeof(string),
                declaringType: typeof(ArticleListPage),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: null,
                propertyChanging: null,
                propertyChanged: FilterColumnPropertyChanged,
                coerceValue: null,
                defaultValueCreator: null
            );
        
        /// <summary>
        /// These element fields stay null until __InitComponentRuntime assigns them from the loaded
        /// XAML.
        /// </summary>
        private global::Xamarin.Forms.ContentPage reqList;
        
        private global::Belvevel.Ops.ViewModels.Catalog.ArticleListViewModel viewModel;
        
        private global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefresh;
        
        private global::Belvevel.Ops.Controls.SearchableRequisitionList listView;
        
        private global::Belvevel.Ops.Views.ErrorandEmpty.NoTasksView NoTasks;
        
        private global::Syncfusion.SfRadialMenu.XForms.SfRadialMenu radialMenu;
        
        private void __InitComponentRuntime() {
            // Loading has to come first, because FindByName looks names up in the name scope that
            // loading populates.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ArticleListPage));
            this.reqList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "reqList");
            // The view model is resolved by name like the controls, so it must be declared as a
            // named element in the XAML.
            this.viewModel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.ViewModels.Catalog.ArticleListViewModel>(this, "viewModel");
            this.pullToRefresh = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefresh");
            this.listView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.Controls.SearchableRequisitionList>(this, "listView");
            this.NoTasks = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.Views.ErrorandEmpty.NoTasksView>(this, "NoTasks");
            this.radialMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfRadialMenu.XForms.SfRadialMenu>(this, "radialMenu");
        }
        
        private DataTemplate CreateNewItemTemplate() {
            // The factory runs once per realized cell, so every cell gets its own button and
            // layout rather than sharing instances.
            return new DataTemplate(() => {
                var addButton = new SfButton();
                // The "CreateNewItemCommand" path is resolved against the cell's binding context,
                // not against the page.
                addButton.SetBinding(SfButton.CommandProperty, "CreateNewItemCommand");
                // FindResourceStyle can return null, and then the button keeps its default look.
                addButton.Style = FindResourceStyle("SfGradientButtonStyle");
                addButton.SetValue(SfButton.TextProperty, "ADD NEW");
                var layout = new StackLayout();
                layout.Children.Add(addButton);
                return new ViewCell { View = layout };
            });
        }
        
        /// <summary>
        /// Looks in page resources first and falls back to application resources, so a page entry
        /// with the same key takes precedence. A value that is not a Style comes back as null
        /// through the as cast.
        /// </summary>
        private Style FindResourceStyle(string key) {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                return value as Style;
            }
            // The null checks let the lookup run before an application instance or its resources
            // exist.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value as Style;
            }
            return null;
        }
    }
}
