/*
 * Builds the swipe template for the chat list: a border with a gradient overlay behind a row of
 * three buttons, each bound to a command on the list view's binding context. Resources come from
 * FindResource, which checks the page's dictionary before the application's.
 */
using Belvevel.Ops.ViewModels.Chat;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Chat
{
    public partial class RecentChatPage : ContentPage
    {
        /// <summary>
        /// The getter builds a new DataTemplate on every read, and the factory lambda creates a
        /// fresh view tree each time the template is instantiated.
        /// </summary>
        private DataTemplate SwipeButtonTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    // The named list view is the binding source, so the command paths resolve
                    // against its BindingContext (the page's view model) rather than the swiped
                    // item's context.
                    var listView = this.FindByName<object>("ListView");

                    var swipeBorder = new SfBorder() { Margin = new Thickness(0, 8), BorderColor = (Color)FindResource("Transparent"), BorderWidth = 0, CornerRadius = new Thickness(30, 0, 0, 30) };
                    // A dynamic resource lets the background follow later changes to PrimaryColor,
                    // unlike the one-time FindResource lookups.
                    swipeBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "PrimaryColor");
                    var layout = new Grid();
                    var overlay = new SfGradientView() { Style = (Style)FindResource("GradientViewStyle") };
                    var grid = new Grid() { Padding = new Thickness(15, 0), ColumnSpacing = 14, VerticalOptions = LayoutOptions.Center };

                    var voiceCallButton = new SfButton { Style = (Style)FindResource("SwipeTemplateBorderStyle") };
                    voiceCallButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.MakeVoiceCallCommand", source: listView));
                    voiceCallButton.Content = new Label { Text = (string)FindResource("PhoneFill"), Style = (Style)FindResource("SwipeTemplateButtonStyle") };

                    var videoCallButton = new SfButton { Style = (Style)FindResource("SwipeTemplateBorderStyle") };
                    videoCallButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.MakeVideoCallCommand", source: listView));
                    videoCallButton.Content = new Label { Text = (string)FindResource("Video"), Style = (Style)FindResource("SwipeTemplateButtonStyle") };

                    var settingsButton = new SfButton { Style = (Style)FindResource("SwipeTemplateBorderStyle") };
                    settingsButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.ShowSettingsCommand", source: listView));
                    settingsButton.Content = new Label { Text = (string)FindResource("Settings"), Style = (Style)FindResource("SwipeTemplateButtonStyle") };

                    // Three auto-width columns in one auto-height row hold the buttons;
                    // voiceCallButton stays in column 0 by default.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    Grid.SetColumn(videoCallButton, 1);
                    Grid.SetColumn(settingsButton, 2);
                    grid.Children.Add(voiceCallButton);
                    grid.Children.Add(videoCallButton);
                    grid.Children.Add(settingsButton);
                    // The overlay is added before the grid so it is drawn beneath the buttons, and
                    // both share the outer grid's single cell.
                    layout.Children.Add(overlay);
                    layout.Children.Add(grid);
                    swipeBorder.Content = layout;
                    return swipeBorder;
                });
            }
        }

        /// <summary>
        /// Returns the page-level resource if present, otherwise the application resource; the
        /// dictionary indexer throws KeyNotFoundException when neither has the key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
