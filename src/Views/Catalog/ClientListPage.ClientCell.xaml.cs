/*
 * Builds, in code, the row template for the client list: a cell showing an avatar with a status
 * badge, the client's name and email, a creation date and a social glyph, then a separator. Each
 * value is bound by property name to the cell's binding context. Styles, converters, colors and
 * glyphs are looked up by key through FindResource, and two labels first get their own dictionary
 * loaded from Styles.xaml so that their keys resolve there.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Border;

namespace Belvevel.Ops.Views.Catalog
{
	public partial class ClientListPage : ContentPage, IPickList
	{
		/// <summary>
		/// Creates a new cell each time it is called. Column 0 holds the avatar across both rows,
		/// column 1 takes all remaining width for name and email, and column 2 sizes to the date
		/// and glyph.
		/// </summary>
		private ViewCell CreateClientCell()
		{
			var grid = new Grid
			{
				Padding = new Thickness(16, 12),
				ColumnSpacing = 16,
				RowSpacing = 2
			};
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition());
			grid.RowDefinitions.Add(new RowDefinition());

			var border = new SfBorder();
			border.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-200");
			border.SetDynamicResource(SfBorder.BorderColorProperty, "Gray-White");
			border.Style = (Style)FindResource("ProfileBorderStyle");

			var avatar = new Image
			{
				HeightRequest = 40,
				WidthRequest = 40,
				Style = (Style)FindResource("AvatarIconStyle")
			};
			border.Content = avatar;

			var badgeSetting = new BadgeSetting
			{
				BadgeAlignment = BadgeAlignment.End,
				BadgePosition = BadgePosition.BottomRight,
				BadgeType = BadgeType.None,
				StrokeWidth = 1
			};
			badgeSetting.SetDynamicResource(BadgeSetting.BackgroundColorProperty, "Green");
			// The badge icon follows the item's Enabled value as mapped by BadgeConverter.
			badgeSetting.SetBinding(BadgeSetting.BadgeIconProperty,
				new Binding("Enabled", converter: (IValueConverter)FindResource("BadgeConverter")));
			badgeSetting.SetDynamicResource(BadgeSetting.StrokeProperty, "Gray-White");

			var badgeView = new SfBadgeView
			{
				Content = border,
				BadgeSettings = badgeSetting
			};
			Grid.SetRowSpan(badgeView, 2);
			grid.Children.Add(badgeView);

			var nameLabel = new Label
			{
				FontFamily = (string)FindResource("Montserrat-SemiBold"),
				FontSize = 16,
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.NoWrap,
				LineHeight = Device.RuntimePlatform == Device.iOS ? -1 : 1.5
			};
			Grid.SetColumn(nameLabel, 1);
			nameLabel.SetBinding(Label.TextProperty, "Name");
			nameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
			grid.Children.Add(nameLabel);

			var messageStack = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(messageStack, 1);
			Grid.SetColumn(messageStack, 1);

			// The icon's own dictionary lets FindResource find MessageIconStyle and Mail on the
			// label before it falls back to the page and the application.
			var messageIcon = new Label { Resources = CreateStylesResources() };
			messageIcon.Style = (Style)FindResource("MessageIconStyle", messageIcon);
			messageIcon.Text = (string)FindResource("Mail", messageIcon);
			messageStack.Children.Add(messageIcon);

			var messageLabel = new Label { Style = (Style)FindResource("MessageTextStyle") };
			messageLabel.SetBinding(Label.TextProperty, "Email");
			messageStack.Children.Add(messageLabel);
			grid.Children.Add(messageStack);

			var timeLabel = new Label { Style = (Style)FindResource("TimeTextStyle") };
			Grid.SetColumn(timeLabel, 2);
			// Shows a two-digit day and month, then a four-digit year, separated by slashes.
			timeLabel.SetBinding(Label.TextProperty, new Binding("CreatedDate", stringFormat: "{0:dd/MM/yyyy}"));
			grid.Children.Add(timeLabel);

			var notificationLabel = new Label { Resources = CreateStylesResources() };
			Grid.SetRow(notificationLabel, 1);
			Grid.SetColumn(notificationLabel, 2);
			notificationLabel.Style = (Style)FindResource("NotificationIconStyle", notificationLabel);
			notificationLabel.SetBinding(Label.TextProperty, new Binding("SocialId",
				converter: (IValueConverter)FindResource("SocialStringToGlyphConverter", notificationLabel),
				converterParameter: notificationLabel));
			grid.Children.Add(notificationLabel);

			var separator = new BoxView { Style = (Style)FindResource("SeparatorStyle") };

			var itemStack = new StackLayout { Spacing = 0 };
			itemStack.Children.Add(grid);
			itemStack.Children.Add(separator);

			return new ViewCell { View = itemStack };
		}

		/// <summary>
		/// Returns a new dictionary on each call, with Styles.xaml merged in, so that looking up a
		/// key in it also searches the loaded styles.
		/// </summary>
		private static ResourceDictionary CreateStylesResources()
		{
			var styles = new ResourceDictionary();
			styles.SetAndLoadSource(new Uri("Styles.xaml", UriKind.RelativeOrAbsolute), "Views/Catalog/Styles.xaml", typeof(ClientListPage).Assembly, null);
			var resources = new ResourceDictionary();
			resources.MergedDictionaries.Add(styles);
			return resources;
		}

		/// <summary>
		/// Searches three dictionaries in order: the owner's resources, then the page's, then the
		/// application's. The first match wins, so a key in the owner's resources hides the same
		/// key on the page. If no dictionary has the key, the result is null.
		/// </summary>
		private object FindResource(string key, VisualElement owner = null)
		{
			object value;
			if (owner != null && owner.Resources != null && owner.Resources.TryGetValue(key, out value))
				return value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
