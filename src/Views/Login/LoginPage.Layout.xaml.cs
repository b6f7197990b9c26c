/*
 * Builds the login screen entirely in code: it loads the page styles, sets a new
 * LoginPageViewModel as binding context, then layers a bound background image, a gradient and a
 * scrolling form. Entries, buttons and the tap gesture bind to view-model properties and commands.
 * FindResource resolves styles and fonts, and ValueTargetProvider supplies the target needed to
 * evaluate the orientation-dependent margin.
 */
using System;
using System.Net.NetworkInformation;
using System.Reflection;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Converters;
using Belvevel.Ops.Helpers;
using Belvevel.Ops.Models;
using Belvevel.Ops.ViewModels.Login;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class LoginPage : ContentPage
    {
        private Image ProfileImage;
        private BorderlessEntry PasswordEntry;
        private Label ForgotPasswordLabel;
        /// <summary>
        /// Starts hidden and passes itself as its command parameter.
        /// </summary>
        private SfButton msButton;
        private SfButton appleButton;

        public LoginPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources must be assigned before any FindResource call, or page-level style lookups
        /// return null.
        /// </summary>
        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("Styles.xaml", UriKind.RelativeOrAbsolute), "Views/Login/Styles.xaml", typeof(LoginPage).GetTypeInfo().Assembly, null);
            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(styles);
            resources.Add("ColorConverter", new BooleanToColorConverter());
            Resources = resources;

            NavigationPage.SetHasNavigationBar(this, false);
            Style = (Style)FindResource("ContentPageStyle");
            BindingContext = new LoginPageViewModel();

            var rootGrid = new Grid();

            var backgroundImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                LoadingPlaceholder = ImageSource.FromFile(Device.RuntimePlatform == Device.UWP ? "Assets/bridge.jpg" : "bridge.jpg")
            };
            backgroundImage.SetBinding(CachedImage.SourceProperty, "BackgroundImagePath");
            rootGrid.Children.Add(backgroundImage);

            var gradientView = new SfGradientView
            {
                Style = (Style)FindResource("SfGradientViewStyle")
            };
            rootGrid.Children.Add(gradientView);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand
            };

            var contentLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350d : -1d
            };
            var contentMargin = new Syncfusion.XForms.Core.OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20d, 32d),
                PhoneLandscape = new Thickness(150d, 32d),
                TabletPortrait = new Thickness(200d, 50d),
                TabletLandscape = new Thickness(300d, 50d),
                Desktop = new Thickness(30d)
            };
            contentLayout.Margin = (Thickness)((IMarkupExtension)contentMargin).ProvideValue(new ValueTargetProvider(contentLayout, View.MarginProperty));

            var formGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            for (int i = 0; i < 8; i++)
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            ProfileImage = new Image
            {
                StyleId = "ProfileImage",
                Style = (Style)FindResource("LogoIconStyle")
            };
            formGrid.Children.Add(ProfileImage);

            var titleLabel = new Label
            {
                FontFamily = (string)FindResource("Montserrat-SemiBold"),
                FontSize = 20d,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelStyle"),
                Text = "Log In",
                VerticalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(titleLabel, 1);
            formGrid.Children.Add(titleLabel);

            var subtitleLabel = new Label
            {
                FontFamily = (string)FindResource("Montserrat-Medium"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelStyle"),
                Text = "Let's get to work",
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(subtitleLabel, 2);
            formGrid.Children.Add(subtitleLabel);

            var emailEntry = new EmailEntry
            {
                Padding = new Thickness(0d, 24d)
            };
            Grid.SetRow(emailEntry, 3);
            formGrid.Children.Add(emailEntry);

            PasswordEntry = new BorderlessEntry
            {
                StyleId = "PasswordEntry",
                IsPassword = true,
                Placeholder = "Password",
                Style = (Style)FindResource("EntryStyle")
            };
            PasswordEntry.SetBinding(Entry.TextProperty, "Password");

            var passwordBorder = new SfBorder
            {
                Style = (Style)FindResource("SfBorderStyle"),
                Content = PasswordEntry
            };
            passwordBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: (IValueConverter)FindResource("ColorConverter"), converterParameter: "0", source: PasswordEntry));
            Grid.SetRow(passwordBorder, 4);
            formGrid.Children.Add(passwordBorder);

            ForgotPasswordLabel = new Label
            {
                StyleId = "ForgotPasswordLabel",
                Margin = new Thickness(0d, 16d),
                FontFamily = (string)FindResource("Montserrat-SemiBold"),
                FontSize = 12d,
                HorizontalOptions = LayoutOptions.End,
                Text = "FORGOT PASSWORD?",
                TextColor = Color.White
            };
            var forgotPasswordTap = new TapGestureRecognizer
            {
                CommandParameter = ForgotPasswordLabel
            };
            forgotPasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, "ForgotPasswordCommand");
            ForgotPasswordLabel.GestureRecognizers.Add(forgotPasswordTap);
            Grid.SetRow(ForgotPasswordLabel, 5);
            formGrid.Children.Add(ForgotPasswordLabel);

            var loginButton = new SfButton
            {
                Margin = new Thickness(0d, 16d),
                Style = (Style)FindResource("SfButtonStyle"),
                Text = "LOG IN"
            };
            loginButton.SetBinding(SfButton.CommandProperty, "LoginCommand");
            Grid.SetRow(loginButton, 6);
            formGrid.Children.Add(loginButton);

            contentLayout.Children.Add(formGrid);

            var externalLoginLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 1d,
                VerticalOptions = LayoutOptions.End
            };

            msButton = new SfButton
            {
                StyleId = "msButton",
                IsVisible = false,
                Margin = new Thickness(0d, 16d, 0d, 16d),
                CornerRadius = new Thickness(20d),
                HeightRequest = 40d
            };
            msButton.SetDynamicResource(SfButton.BackgroundColorProperty, "Gray-White");
            msButton.SetBinding(SfButton.CommandProperty, "SocialMediaLoginCommand");
            msButton.CommandParameter = msButton;

            var msButtonContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var msIconLabel = new Label
            {
                FontFamily = (string)FindResource("Belvevel"),
                FontSize = 18d,
                Text = (string)FindResource("AzureIcon"),
                VerticalTextAlignment = TextAlignment.Center
            };
            msButtonContent.Children.Add(msIconLabel);
            var msTextLabel = new Label
            {
                FontFamily = (string)FindResource("Montserrat-Medium"),
                FontSize = 16d,
                Text = "Sign in with Microsoft"
            };
            msTextLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
            msButtonContent.Children.Add(msTextLabel);
            msButton.Content = msButtonContent;
            externalLoginLayout.Children.Add(msButton);

            appleButton = new SfButton
            {
                StyleId = "appleButton",
                Margin = new Thickness(0d, 16d, 0d, 16d),
                CornerRadius = new Thickness(20d),
                HeightRequest = 40d
            };
            appleButton.SetDynamicResource(SfButton.BackgroundColorProperty, "Gray-Black");
            appleButton.SetBinding(SfButton.CommandProperty, "AppleLoginCommand");
            appleButton.CommandParameter = appleButton;

            var appleButtonContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var appleIconLabel = new Label
            {
                FontFamily = (string)FindResource("Belvevel"),
                FontSize = 18d,
                Text = (string)FindResource("AppleIcon"),
                VerticalTextAlignment = TextAlignment.Center
            };
            appleIconLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            appleButtonContent.Children.Add(appleIconLabel);
            var appleTextLabel = new Label
            {
                FontFamily = (string)FindResource("Montserrat-Medium"),
                FontSize = 16d,
                Text = "Sign in with Apple ID"
            };
            appleTextLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            appleButtonContent.Children.Add(appleTextLabel);
            appleButton.Content = appleButtonContent;
            externalLoginLayout.Children.Add(appleButton);

            contentLayout.Children.Add(externalLoginLayout);

            var signUpLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 1d,
                VerticalOptions = LayoutOptions.End
            };
            var noAccountLabel = new Label
            {
                FontFamily = (string)FindResource("Montserrat-Medium"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelStyle"),
                Text = "Don't have an account?",
                VerticalTextAlignment = TextAlignment.Center
            };
            signUpLayout.Children.Add(noAccountLabel);
            var signUpButton = new SfButton
            {
                CornerRadius = new Thickness(4d),
                Style = (Style)FindResource("SfFlatButtonStyle"),
                Text = "Sign Up"
            };
            signUpButton.SetBinding(SfButton.CommandProperty, "SignUpCommand");
            signUpLayout.Children.Add(signUpButton);
            contentLayout.Children.Add(signUpLayout);

            scrollView.Content = contentLayout;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// Page resources win over application resources; a key found in neither yields null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public ValueTargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is served; any other service type gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
