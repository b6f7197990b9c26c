/*
 * Builds the card shown for one health-profile category entirely in code. The card is rounded and
 * shadowed and holds a two-row grid: a value label, a category label beneath it, and an SVG icon
 * spanning both rows. Their text and image come from bindings to CategoryValue, Category and
 * ImagePath on the card's binding context. Label styles are resolved through page resources first,
 * then application resources.
 */
using Belvevel.Ops.Controls;
using Syncfusion.XForms.Cards;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Profile
{
    public partial class HealthProfilePage : ContentPage
    {
        private object LoadCategoryCardTemplate()
        {
            var card = new SfCardView
            {
                CornerRadius = new Thickness(4),
                BorderWidth = 0,
                HasShadow = true,
                WidthRequest = Device.Idiom == TargetIdiom.Phone ? 343d : 736d,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // A dynamic resource, so swapping the "Gray-White" entry at runtime recolors the card.
            card.SetDynamicResource(SfCardView.BackgroundColorProperty, "Gray-White");

            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(16)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The first row sizes to the value text, and the star row takes the remaining height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var valueLabel = new Label
            {
                Style = FindStyle("LabelStyle")
            };
            valueLabel.SetBinding(Label.TextProperty, "CategoryValue");
            grid.Children.Add(valueLabel);

            var categoryLabel = new Label
            {
                FontSize = 12,
                Style = FindStyle("LabelStyle"),
                HeightRequest = 18
            };
            Grid.SetRow(categoryLabel, 1);
            categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            categoryLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            categoryLabel.SetBinding(Label.TextProperty, "Category");
            grid.Children.Add(categoryLabel);

            var icon = new SVGImage
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 32,
                HeightRequest = 31
            };
            // No column is set, so the icon shares column 0 with the labels; End alignment keeps
            // it at the right edge.
            Grid.SetRowSpan(icon, 2);
            icon.SetBinding(SVGImage.SourceProperty, "ImagePath");
            grid.Children.Add(icon);

            card.Content = grid;
            return card;
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked first, so a page style overrides an application style
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A non-Style value under the key returns null instead of falling through to the
                // application resources.
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
