/*
 * Builds the health profile page in code: it merges a style dictionary, binds to a new view model,
 * and stacks a gradient header, an overlapping card list and a summary card in a scrolling grid.
 */
using System;
using System.Reflection;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Cards;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Belvevel.Ops.ViewModels.Profile;
using Belvevel.Ops.Models.Profile;

namespace Belvevel.Ops.Views.Profile
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthProfilePage : ContentPage
    {
        /// <summary>
        /// Resources must be assigned first, because every GetStaticResource call below reads the
        /// page dictionary before falling back.
        /// </summary>
        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("Styles.xaml", UriKind.RelativeOrAbsolute), "Views/Profile/Styles.xaml", typeof(HealthProfilePage).GetTypeInfo().Assembly, null);
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(styles);
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new HealthProfileViewModel();

            // Header
            var gradientBrush = new SfLinearGradientBrush();
            gradientBrush.GradientStops.Add(new SfGradientStop { Color = (Color)GetStaticResource("Dull-Red"), Offset = 0 });
            gradientBrush.GradientStops.Add(new SfGradientStop { Color = (Color)GetStaticResource("Deep-Purple"), Offset = 1 });
            var gradient = new SfGradientView { BackgroundBrush = gradientBrush };
            Grid.SetRowSpan(gradient, 3);

            var profileImageSource = new UriImageSource
            {
                CacheValidity = TimeSpan.FromDays(14),
                CachingEnabled = true
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfileImage");
            var profileImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            var profileImageBorder = new SfBorder
            {
                Margin = new Thickness(0, 56, 0, 8),
                HeightRequest = 120,
                WidthRequest = 120,
                CornerRadius = new Thickness(60),
                BorderWidth = 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = profileImage
            };
            profileImageBorder.SetDynamicResource(SfBorder.BorderColorProperty, "Gray-White");
            profileImageBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-White");

            var nameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 2),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "ProfileName");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");

            var stateSpan = new Span();
            stateSpan.SetBinding(Span.TextProperty, "State");
            var countrySpan = new Span();
            countrySpan.SetBinding(Span.TextProperty, "Country");
            var locationText = new FormattedString();
            locationText.Spans.Add(stateSpan);
            locationText.Spans.Add(new Span { Text = " " });
            locationText.Spans.Add(countrySpan);

            var locationLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1,
                FormattedText = locationText
            };
            Grid.SetRow(locationLabel, 2);
            locationLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            locationLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");

            var headerGrid = new Grid
            {
                RowSpacing = 0,
                HeightRequest = 361,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            headerGrid.Children.Add(gradient);
            headerGrid.Children.Add(profileImageBorder);
            headerGrid.Children.Add(nameLabel);
            headerGrid.Children.Add(locationLabel);

            // Health cards
            var cardList = new SfListView
            {
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSpacing = new Thickness(16, 8),
                ItemSize = 74,
                IsScrollingEnabled = false,
                AutoFitMode = AutoFitMode.Height,
                ItemTemplate = new DataTemplate(LoadCategoryCardTemplate)
            };
            cardList.SetBinding(SfListView.ItemsSourceProperty, "CardItems");

            var cardListBorder = new SfBorder
            {
                Margin = new Thickness(0, -69, 0, 0),
                Padding = new Thickness(0, 61, 0, 0),
                CornerRadius = new Thickness(14, 14, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                BorderWidth = 0,
                Content = cardList
            };
            Grid.SetRow(cardListBorder, 1);
            cardListBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-100");

            // Summary card
            var ageValueLabel = new Label
            {
                Style = (Style)GetStaticResource("LabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            ageValueLabel.SetBinding(Label.TextProperty, "Age");

            var ageCaptionLabel = new Label
            {
                FontSize = 12,
                Text = "Age",
                Style = (Style)GetStaticResource("LabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(ageCaptionLabel, 1);
            ageCaptionLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            ageCaptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");

            var firstSeparator = new BoxView { Style = (Style)GetStaticResource("BoxViewStyle") };
            Grid.SetColumn(firstSeparator, 1);
            Grid.SetRowSpan(firstSeparator, 2);

            var weightValueLabel = new Label
            {
                Style = (Style)GetStaticResource("LabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(weightValueLabel, 0);
            Grid.SetColumn(weightValueLabel, 2);
            weightValueLabel.SetBinding(Label.TextProperty, "Weight");

            var weightCaptionLabel = new Label
            {
                Text = "Weight",
                FontSize = 12,
                Style = (Style)GetStaticResource("LabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(weightCaptionLabel, 1);
            Grid.SetColumn(weightCaptionLabel, 2);
            weightCaptionLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            weightCaptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");

            var secondSeparator = new BoxView { Style = (Style)GetStaticResource("BoxViewStyle") };
            Grid.SetColumn(secondSeparator, 3);
            Grid.SetRowSpan(secondSeparator, 2);

            var heightValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Style = (Style)GetStaticResource("LabelStyle")
            };
            Grid.SetRow(heightValueLabel, 0);
            Grid.SetColumn(heightValueLabel, 4);
            heightValueLabel.SetBinding(Label.TextProperty, "Height");

            var heightCaptionLabel = new Label
            {
                Text = "Height",
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)GetStaticResource("LabelStyle")
            };
            Grid.SetRow(heightCaptionLabel, 1);
            Grid.SetColumn(heightCaptionLabel, 4);
            heightCaptionLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            heightCaptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");

            var summaryGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                WidthRequest = Device.Idiom == TargetIdiom.Phone ? 343 : 480,
                HeightRequest = 90,
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition()
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };
            summaryGrid.Children.Add(ageValueLabel);
            summaryGrid.Children.Add(ageCaptionLabel);
            summaryGrid.Children.Add(firstSeparator);
            summaryGrid.Children.Add(weightValueLabel);
            summaryGrid.Children.Add(weightCaptionLabel);
            summaryGrid.Children.Add(secondSeparator);
            summaryGrid.Children.Add(heightValueLabel);
            summaryGrid.Children.Add(heightCaptionLabel);

            var summaryCard = new SfCardView
            {
                CornerRadius = new Thickness(4),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(16, 0, 16, 24),
                BorderWidth = 0,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = Device.Idiom == TargetIdiom.Phone ? 343 : 736,
                Content = summaryGrid
            };
            Grid.SetRow(summaryCard, 0);
            summaryCard.SetDynamicResource(SfCardView.BackgroundColorProperty, "Gray-White");

            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            contentGrid.Children.Add(headerGrid);
            contentGrid.Children.Add(cardListBorder);
            contentGrid.Children.Add(summaryCard);

            Content = new ScrollView { Content = contentGrid };
        }

        /// <summary>
        /// Checks the page's merged styles first, then the application's resources, whose indexer
        /// throws for an unknown key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
