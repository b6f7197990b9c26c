/*
 * Builds a panel in code: a bordered container with a gradient background and a row of three icon
 * buttons, returned as an object. Each button's label text is read from an application resource,
 * and its styles come from FindResourceStyle. Each button's Command is bound through listView, so
 * the commands are looked up on the list view's view model. Only the border's background colour is
 * tracked as a dynamic resource.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.Views.Catalog
{
    public partial class ArticleListPage : ContentPage
    {
        /// <summary>
        /// Each call builds a fresh tree of controls with nothing cached, so two returned panels
        /// never share a button or grid.
        /// </summary>
        object LoadDataTemplate()
        {
            // The resource lookups here read the value once and do not follow later resource
            // changes. The styles sit in the page's merged Styles.xaml, which the dictionary's
            // indexer does not search; the application lookups throw if the key is absent.
            var voiceCallButton = new Syncfusion.XForms.Buttons.SfButton
            {
                Style = FindResourceStyle("SwipeTemplateBorderStyle"),
                Content = new Xamarin.Forms.Label
                {
                    Style = FindResourceStyle("SwipeTemplateButtonStyle"),
                    Text = (string)Xamarin.Forms.Application.Current.Resources["PhoneFill"]
                }
            };
            // The binding source is listView, not the button's own BindingContext, so the path
            // starts at the list's view model; if that model has no MakeVoiceCallCommand, the
            // binding fails without throwing and the button does nothing.
            voiceCallButton.SetBinding(Syncfusion.XForms.Buttons.SfButton.CommandProperty,
                new Binding("BindingContext.MakeVoiceCallCommand", source: listView));

            var videoCallButton = new Syncfusion.XForms.Buttons.SfButton
            {
                Style = FindResourceStyle("SwipeTemplateBorderStyle"),
                Content = new Xamarin.Forms.Label
                {
                    Style = FindResourceStyle("SwipeTemplateButtonStyle"),
                    Text = (string)Xamarin.Forms.Application.Current.Resources["Video"]
                }
            };
            // The voice button keeps the default column 0, so columns 0, 1 and 2 set the three
            // buttons left to right in the inner grid's Auto columns.
            Grid.SetColumn(videoCallButton, 1);
            videoCallButton.SetBinding(Syncfusion.XForms.Buttons.SfButton.CommandProperty,
                new Binding("BindingContext.MakeVideoCallCommand", source: listView));

            var settingsButton = new Syncfusion.XForms.Buttons.SfButton
            {
                Style = FindResourceStyle("SwipeTemplateBorderStyle"),
                Content = new Xamarin.Forms.Label
                {
                    Style = FindResourceStyle("SwipeTemplateButtonStyle"),
                    Text = (string)Xamarin.Forms.Application.Current.Resources["Settings"]
                }
            };
            Grid.SetColumn(settingsButton, 2);
            settingsButton.SetBinding(Syncfusion.XForms.Buttons.SfButton.CommandProperty,
                new Binding("BindingContext.ShowSettingsCommand", source: listView));

            var border = new Syncfusion.XForms.Border.SfBorder
            {
                Margin = new Thickness(0, 8),
                BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["Transparent"],
                BorderWidth = 0,
                CornerRadius = new Thickness(30, 0, 0, 30),

                Content = new Grid
                {
                    Children =
                    {
                        new Syncfusion.XForms.Graphics.SfGradientView
                        {
                            // The gradient view has no row or column set, so it fills the outer
                            // grid's single cell; because it is added before the button grid, it
                            // draws underneath it.
                            Style = FindResourceStyle("GradientViewStyle")
                        },

                        new Grid
                        {
                            Padding = new Thickness(15, 0),
                            ColumnSpacing = 14,
                            VerticalOptions = LayoutOptions.Center,
                            ColumnDefinitions = {
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Auto }
                            },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = GridLength.Auto },
                            },

                            Children =
                            {
                                voiceCallButton,
                                videoCallButton,
                                settingsButton
                            }
                        }
                    }
                }
            };
            // Unlike the one-time lookups above, this ties BackgroundColor to the PrimaryColor
            // key, so the panel recolours if that resource is replaced later.
            border.SetDynamicResource(Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty, "PrimaryColor");
            return border;
        }
    }
}
