/*
 * Builds the header row for each group in the client list: a grey, 40-unit-high strip holding one
 * label bound to the group's Key. The font is fetched once when each row is built, by looking in
 * the page's resources and then the application's.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.Views.Catalog
{
    public partial class ClientListPage : ContentPage, IPickList
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40
                };
                // A dynamic resource is used so the colour follows later changes to the "Gray-100"
                // entry.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");

                var label = new Label
                {
                    FontSize = 16,
                    Margin = new Thickness(16, 8),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                label.SetBinding(Label.TextProperty, "Key");
                // If neither dictionary has the key, the lookup returns null and FontFamily stays
                // unset.
                label.FontFamily = (string)LookupStaticResource("Montserrat-Medium");
                label.SetDynamicResource(Label.TextColorProperty, "Gray-900");

                layout.Children.Add(label);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// Page-level entries take precedence over application-wide ones.
        /// </summary>
        private object LookupStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
