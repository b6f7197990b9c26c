using System;
using System.Reflection;
using System.Threading.Tasks;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.AppLayout.Views
{
    /// <summary>
    /// Hosts the page a Template names, with a back button and, where the template has an OK
    /// handler, an OK button. Each handler decides whether the page closes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemplateHostPage : ContentPage
    {
        readonly Template _template;

        public TemplateHostPage(Template template)
        {
            InitializeComponent();
            _template = template;
            Title = titleView.Title = template.Name;
            okButton.IsVisible = template.PageOkButtonPressedFunc != null;

            // Pages that take a model get it as their constructor argument; the lists take none.
            var type = typeof(App).GetTypeInfo().Assembly.GetType("Belvevel.Ops." + template.PageName);
            var page = type.GetConstructor(new[] { typeof(object) }) != null
                ? (Page)Activator.CreateInstance(type, template.Model)
                : (Page)Activator.CreateInstance(type);

            if (template.IsPickList && page is IPickList pickList)
            {
                pickList.SetPickListModeCommand(new Command(async obj =>
                {
                    if (await template.ItemSelected(pickList.SelectedItem))
                        await Navigation.PopAsync();
                }));
            }

            hostView.Template = page;
        }

        async Task Close(Func<Task<bool>> handler)
        {
            if (handler == null || await handler())
                await Navigation.PopAsync();
        }

        async void BackButton_Clicked(object sender, EventArgs e) => await Close(_template.PageBackButtonPressedFunc);

        async void OkButton_Clicked(object sender, EventArgs e) => await Close(_template.PageOkButtonPressedFunc);

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(this, EventArgs.Empty);
            return true;
        }
    }
}
