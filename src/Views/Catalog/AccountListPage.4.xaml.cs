using Acr.UserDialogs;
using Belvevel.Ops.Behaviors.Navigation;
using Belvevel.Ops.Controls;
using Belvevel.Ops.ViewModels.Catalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
	public partial class AccountListPage : IPickList
	{
        #region Templates

        private DataTemplate CreateGroupHeaderTemplate()
        {
            // Runs once per header row, so each row gets its own layout and label.
            return new DataTemplate(() =>
            {
                var headerLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40
                };
                // Dynamic resources let existing rows follow a theme switch; the font family is
                // read once per row.
                headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");

                var headerLabel = new Label();
                headerLabel.SetBinding(Label.TextProperty, "Key");
                headerLabel.FontSize = 16;
                headerLabel.Margin = new Thickness(16, 8);
                headerLabel.FontFamily = (string)GetStaticResource("Montserrat-Medium");
                headerLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                headerLabel.VerticalOptions = LayoutOptions.Center;
                headerLabel.HorizontalOptions = LayoutOptions.Start;

                headerLayout.Children.Add(headerLabel);

                return new ViewCell { View = headerLayout };
            });
        }

        /// <summary>
        /// Page resources take precedence; a key missing from both makes the application indexer
        /// throw.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        #endregion
    }
}
