/*
 * Shows a signature page bound to a SignatureViewModel built from the given model, reloads any
 * saved signature each time the page appears, and blocks the back button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.XForms.Buttons;

using Belvevel.Ops.Controls;
using Belvevel.Ops.ViewModels.Forms;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignaturePage : ContentPage
    {
        public SignaturePage(Object model)
        {
            InitializeComponent();
            this.BindingContext = new SignatureViewModel(model);
        }

        // When the page shows up
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var context = BindingContext as SignatureViewModel;

            // Relies on BindingContext still holding the SignatureViewModel set in the
            // constructor.
            if (context.HasSavedSignature)
            {
                context.LoadVectorCommand.Execute(null);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        // Prevent User From Going Back
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }
    }
}
