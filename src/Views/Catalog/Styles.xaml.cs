/*
 * Builds a filter and a sort button side by side in code and offers them as a DataTemplate from
 * this XAML-backed resource dictionary. Each button holds an icon label and a text label, styled
 * from resources found first here and then in the application's resources. Their commands bind to
 * FilterCommand and SortCommand on whatever binding context the built view inherits.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class Styles : ResourceDictionary
    {
		public Styles()
		{
			// Loads the XAML-declared entries, which the local lookup in FindResource depends on.
			InitializeComponent();
		}

		/// <summary>
		/// Each read returns a new DataTemplate; the view tree is built only when the template is
		/// instantiated, once per instance.
		/// </summary>
		public DataTemplate FilterSortTemplate
		{
			get { return new DataTemplate(CreateFilterSortView); }
		}

		private object CreateFilterSortView()
		{
			var root = new StackLayout
			{
				HorizontalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Horizontal,
				Spacing = 8d,
				VerticalOptions = LayoutOptions.Center
			};
			// A dynamic resource, so the background follows later changes to "Gray-White" instead
			// of copying its value once.
			root.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

			var filterButton = new SfButton
			{
				Margin = new Thickness(0d),
				Padding = new Thickness(0d),
				CornerRadius = new Thickness(4d),
				HeightRequest = 32d,
				Style = (Style)FindResource("SfButtonStyle")
			};
			// With no Source, the path resolves against the button's inherited BindingContext.
			filterButton.SetBinding(SfButton.CommandProperty, new Binding("FilterCommand"));

			var filterContent = new StackLayout
			{
				Padding = new Thickness(8d, 5d, 8d, 6d),
				Orientation = StackOrientation.Horizontal,
				Spacing = 8d,
				VerticalOptions = LayoutOptions.Center
			};
			filterContent.Children.Add(new Label
			{
				FontFamily = (string)FindResource("FontIcons"),
				FontSize = 18d,
				Style = (Style)FindResource("OptionButtonLabelStyle"),
				Text = (string)FindResource("Filter"),
				VerticalTextAlignment = TextAlignment.End
			});
			filterContent.Children.Add(new Label
			{
				FontFamily = (string)FindResource("Montserrat-SemiBold"),
				Style = (Style)FindResource("OptionButtonLabelStyle"),
				Text = "Filter",
				VerticalTextAlignment = TextAlignment.Center
			});
			filterButton.Content = filterContent;
			root.Children.Add(filterButton);

			var sortButton = new SfButton
			{
				CornerRadius = new Thickness(4d),
				Style = (Style)FindResource("SfButtonStyle")
			};
			sortButton.SetBinding(SfButton.CommandProperty, new Binding("SortCommand"));

			var sortContent = new StackLayout
			{
				Padding = new Thickness(8d, 5d, 8d, 6d),
				Orientation = StackOrientation.Horizontal,
				Spacing = 8d
			};
			sortContent.Children.Add(new Label
			{
				FontFamily = (string)FindResource("FontIcons"),
				FontSize = 18d,
				Style = (Style)FindResource("OptionButtonLabelStyle"),
				Text = (string)FindResource("Sort"),
				VerticalTextAlignment = TextAlignment.End
			});
			sortContent.Children.Add(new Label
			{
				FontFamily = (string)FindResource("Montserrat-SemiBold"),
				Style = (Style)FindResource("OptionButtonLabelStyle"),
				Text = "Sorting"
			});
			sortButton.Content = sortContent;
			root.Children.Add(sortButton);

			return root;
		}

		/// <summary>
		/// A key defined in this dictionary wins over the same key in
		/// Application.Current.Resources; null comes back when neither has it or there is no
		/// current application.
		/// </summary>
		private object FindResource(string key)
		{
			object value;
			if (TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
