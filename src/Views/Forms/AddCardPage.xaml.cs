using System;
using Belvevel.Ops.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCardPage : ContentPage
    {
        public AddCardPage(object model)
        {
            InitializeComponent();
            // Binds the card itself (an ICreditCard), so the edits land on it.
            BindingContext = model;
        }

        // A card that fails validation keeps the page open and shows what failed.
        async void ApplyButton_Clicked(object sender, EventArgs e)
        {
            var message = await ((ICreditCard)BindingContext).Validate();
            if (message == null)
                await Application.Current.MainPage.Navigation.PopAsync();
            else
                await App.DisplayAlert(Properties.Resources.CreditCardPageTitle, message, Properties.Resources.OK);
        }
    }
}
