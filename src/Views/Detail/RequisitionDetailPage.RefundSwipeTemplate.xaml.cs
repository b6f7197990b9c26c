/*
 * Builds a swipe-row view in code and returns it as an object: a refund button inside a colored,
 * gradient-filled border, set in a fixed-height gray grid. The button runs the page view model's
 * RefundPaymentCommand with the row's own item as the parameter. Each style, text, color and
 * converter is looked up by key, first in the page resources and then in the application
 * resources.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Detail
{
    public partial class RequisitionDetailPage : ContentPage
    {
        private object LoadRefundSwipeTemplate()
        {
            var swipeButton = new SfButton
            {
                Style = (Style)FindTemplateResource("SwipeTemplateBorderStyle"),
                Content = new Label { Text = (string)FindTemplateResource("Back"), Style = (Style)FindTemplateResource("SwipeTemplateButtonStyle") },
            };
            // The converter inverts the entry's IsRead value, so only an unread entry (the newest
            // charge, the one that can be refunded) shows the button; the others show an empty row.
            swipeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "IsRead", Converter = (IValueConverter)FindTemplateResource("VisibilityConverter") });
            // Puts the button in the middle of the inner grid's three Auto-width columns.
            Grid.SetColumn(swipeButton, 1);
            // Source is the page, so the command is resolved on the page's BindingContext rather
            // than on the row item that the button inherits.
            swipeButton.SetBinding(SfButton.CommandProperty, new Binding { Source = this, Path = "BindingContext.RefundPaymentCommand" });
            // A path of "." passes the whole row item to the command.
            swipeButton.SetBinding(SfButton.CommandParameterProperty, new Binding { Path = "." });

            // Color is a struct, so if the Transparent key is missing, unboxing the null lookup
            // result throws here instead of giving null.
            var border = new SfBorder
            {
                Margin = new Thickness { Left = 0, Top = 8, Right = 0, Bottom = 8 },
                BorderColor = (Color)FindTemplateResource("Transparent"),
                BorderWidth = 0,
                CornerRadius = new Thickness(30, 0, 0, 30),

                Content = new Grid
                {
                    Children =
                    {
                        new SfGradientView
                        {
                            // Listed first, so it is drawn beneath the grid that holds the button.
                            Style = (Style)FindTemplateResource("GradientViewStyle"),
                        },

                        new Grid
                        {
                            Padding = new Thickness { Left = 15,Right = 15,},
                            ColumnSpacing = 14,
                            VerticalOptions = LayoutOptions.Center,
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = GridLength.Auto},
                                new ColumnDefinition { Width = GridLength.Auto},
                            },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = GridLength.Auto},
                            },
                            Children =
                            {
                                swipeButton
                            }
                        }
                    }
                }
            };
            // A dynamic resource keeps the color in step if PrimaryColor is replaced at runtime.
            border.SetDynamicResource(SfBorder.BackgroundColorProperty, "PrimaryColor");

            // With a height of 101 and the border's top and bottom margins of 8, the border gets
            // 85, and the gray background shows in the margins.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 101,
                Children =
                    {
                        border
                    }
            };
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
            return grid;
        }

        /// <summary>
        /// Returns null when neither the page nor the application has the key.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
