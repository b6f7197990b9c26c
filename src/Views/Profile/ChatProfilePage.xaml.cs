/*
 * Builds a page whose binding context is a ClientViewModel made from the passed model, and lists
 * its files with rows built in code rather than XAML. Each row shows a circular cached image, a
 * name and a status, all bound to the row item. Tapping the image runs the page view model's
 * FileSelectedCommand with that item. The template is set after InitializeComponent, which creates
 * filesList.
 */
namespace Belvevel.Ops.Views.Profile
{
    using Belvevel.Ops.ViewModels.Profile;
    using FFImageLoading.Forms;
    using FFImageLoading.Transformations;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatProfilePage : ContentPage
    {
        /// <summary>
        /// The client page: model is the Client to edit. Its files are listed with the row
        /// LoadDataTemplate builds.
        /// </summary>
        public ChatProfilePage(object model)
        {
            InitializeComponent();
            // The DataTemplate calls LoadDataTemplate to create the controls for each row.
            filesList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            BindingContext = new ClientViewModel(model);
        }

        private object LoadDataTemplate()
        {
            // Android labels get a line height of 1.5, while -1, the Label default, keeps each
            // other platform's own spacing.
            double lineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            var image = new CachedImage
            {
                HeightRequest = 75,
                WidthRequest = 90,
                LoadingPlaceholder = ImageSource.FromFile(Device.RuntimePlatform == Device.UWP ? "Assets/Icon.png" : "Icon.png")
            };
            // A relative path, so it binds to the row's item, not to the page's view model.
            image.SetBinding(CachedImage.SourceProperty, "ImageUrl");
            image.Transformations.Add(new CircleTransformation());

            var tapGesture = new TapGestureRecognizer();
            // The row's binding context is its item, so the command is taken from the page element
            // named chatProfilePage.
            tapGesture.SetBinding(
                TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.FileSelectedCommand", source: FindByName("chatProfilePage")));
            // "." passes the whole row item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            image.GestureRecognizers.Add(tapGesture);
            layout.Children.Add(image);

            var nameLabel = new Label
            {
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                LineBreakMode = LineBreakMode.WordWrap,
                LineHeight = lineHeight,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-800");
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
            layout.Children.Add(nameLabel);

            object colorConverter;
            // Page resources are searched first, then application resources. If neither has the
            // converter, the cast gives null and the colour binding uses Status with no
            // conversion.
            if (!Resources.TryGetValue("ColorConverter", out colorConverter) && Application.Current != null)
            {
                Application.Current.Resources.TryGetValue("ColorConverter", out colorConverter);
            }

            var statusLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 12,
                LineHeight = lineHeight,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            statusLabel.SetBinding(Label.TextProperty, "Status");
            statusLabel.SetBinding(
                Label.TextColorProperty,
                new Binding("Status", converter: colorConverter as IValueConverter, converterParameter: "10"));
            statusLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
            layout.Children.Add(statusLabel);

            return layout;
        }
    }
}
