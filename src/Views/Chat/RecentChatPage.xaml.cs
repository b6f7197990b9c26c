/*
 * Builds the recent-chat list page: after the XAML loads, the constructor installs an item
 * template built in code and the swipe template. The nested builder makes one grid per row when
 * the list asks for it. Each grid holds a profile picture with an availability badge, the sender
 * name, a last-message preview with a type glyph, the time and a notification glyph, all bound to
 * the row's data item. Lookups search a label's own Styles.xaml dictionary first, then the page's
 * resources, then the application's. A missing key yields null, which the casts pass through.
 */
using System;
using System.Reflection;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Helpers;
using Belvevel.Ops.ViewModels.Chat;
using Newtonsoft.Json;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Belvevel.Ops.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentChatPage : global::Xamarin.Forms.ContentPage {
        public RecentChatPage()
        {
            // ListView and SwipeButtonTemplate are used right after this, so InitializeComponent
            // has to run before those two assignments.
            InitializeComponent();
            // The DataTemplate keeps a delegate to LoadDataTemplate, so every cell gets a freshly
            // built view tree. Passing this lets resource lookups fall back to the page's
            // resources.
            ListView.ItemTemplate = new DataTemplate(new RecentChatItemTemplate(this).LoadDataTemplate);
            ListView.RightSwipeTemplate = SwipeButtonTemplate;
        }

        /// <summary>
        /// Holds the page only so that FindResource can search its resources.
        /// </summary>
        private sealed class RecentChatItemTemplate
        {
            private readonly RecentChatPage page;

            public RecentChatItemTemplate(RecentChatPage page)
            {
                this.page = page;
            }

            /// <summary>
            /// The grid has three columns: Auto for the badge, Star for the text and Auto for time
            /// and notification. It has two rows. Bindings resolve against whatever BindingContext
            /// the list gives the cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    StyleId = "Grid",
                    Padding = new Thickness(16, 12),
                    ColumnSpacing = 16,
                    RowSpacing = 2
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());

                // Profile picture with availability badge
                var profileImageSource = new UriImageSource
                {
                    CacheValidity = TimeSpan.FromDays(14),
                    CachingEnabled = true
                };
                // The URI comes from the item's ImagePath. With caching on, a downloaded image is
                // reused for up to 14 days.
                profileImageSource.SetBinding(UriImageSource.UriProperty, "ImagePath");

                var profileImage = new Image
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Source = profileImageSource
                };

                var profileBorder = new SfBorder();
                profileBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-200");
                profileBorder.SetDynamicResource(SfBorder.BorderColorProperty, "Gray-White");
                profileBorder.Style = (Style)FindResource("ProfileBorderStyle");
                profileBorder.Content = profileImage;

                var badgeSetting = new BadgeSetting();
                badgeSetting.SetDynamicResource(BadgeSetting.BackgroundColorProperty, "Green");
                badgeSetting.SetValue(BadgeSetting.BadgeAlignmentProperty, BadgeAlignment.End);
                // The item's AvailableStatus passes through BadgeConverter to set the badge icon.
                badgeSetting.SetBinding(BadgeSetting.BadgeIconProperty, new Binding("AvailableStatus", converter: (IValueConverter)FindResource("BadgeConverter")));
                badgeSetting.SetValue(BadgeSetting.BadgePositionProperty, BadgePosition.BottomRight);
                badgeSetting.SetValue(BadgeSetting.BadgeTypeProperty, BadgeType.None);
                badgeSetting.SetDynamicResource(BadgeSetting.StrokeProperty, "Gray-White");
                badgeSetting.SetValue(BadgeSetting.StrokeWidthProperty, 1d);

                var badgeView = new SfBadgeView
                {
                    StyleId = "BadgeView",
                    Content = profileBorder
                };
                badgeView.SetValue(SfBadgeView.BadgeSettingsProperty, badgeSetting);
                // Spanning both rows keeps the avatar beside the name and the preview. The column
                // stays at its default of 0, the Auto column.
                Grid.SetRowSpan(badgeView, 2);
                grid.Children.Add(badgeView);

                // Sender name
                var senderNameLabel = new Label
                {
                    FontFamily = (string)FindResource("Montserrat-SemiBold"),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    LineHeight = Device.RuntimePlatform == Device.iOS ? -1 : 1.5
                };
                // This is row 0 of the Star column. The LineHeight above is -1 on iOS, which is
                // the property's default, and 1.5 on other platforms.
                Grid.SetColumn(senderNameLabel, 1);
                senderNameLabel.SetBinding(Label.TextProperty, "SenderName");
                senderNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                grid.Children.Add(senderNameLabel);

                // Last message preview
                var messageStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(messageStack, 1);
                Grid.SetColumn(messageStack, 1);

                // LoadStyles gives this label its own dictionary merging Styles.xaml, so
                // MessageIconStyle and GlyphConverter can be found there first. Each call loads a
                // separate copy.
                var messageIcon = new Label
                {
                    StyleId = "MessageIcon",
                    Resources = LoadStyles()
                };
                messageIcon.Style = (Style)FindResource("MessageIconStyle", messageIcon.Resources);
                // The converter receives the label itself as its parameter, along with the item's
                // MessageType.
                messageIcon.SetBinding(Label.TextProperty, new Binding("MessageType",
                    converter: (IValueConverter)FindResource("GlyphConverter", messageIcon.Resources),
                    converterParameter: messageIcon));
                messageStack.Children.Add(messageIcon);

                var messageLabel = new Label { StyleId = "MessageLabel" };
                // This label has no local dictionary, so MessageTextStyle and TextConverter must
                // come from page or application resources.
                messageLabel.Style = (Style)FindResource("MessageTextStyle");
                messageLabel.SetBinding(Label.TextProperty, new Binding("MessageType",
                    converter: (IValueConverter)FindResource("TextConverter"),
                    converterParameter: messageLabel));
                messageStack.Children.Add(messageLabel);

                grid.Children.Add(messageStack);

                // Time
                var timeLabel = new Label();
                // Column 2, row 0 puts the time at the top right.
                Grid.SetColumn(timeLabel, 2);
                timeLabel.Style = (Style)FindResource("TimeTextStyle");
                timeLabel.SetBinding(Label.TextProperty, "Time");
                grid.Children.Add(timeLabel);

                // Notification indicator
                var notificationLabel = new Label
                {
                    StyleId = "NotificationLabel",
                    Resources = LoadStyles()
                };
                // Row 1, column 2 puts the notification glyph under the time.
                Grid.SetRow(notificationLabel, 1);
                Grid.SetColumn(notificationLabel, 2);
                notificationLabel.Style = (Style)FindResource("NotificationIconStyle", notificationLabel.Resources);
                notificationLabel.SetBinding(Label.TextProperty, new Binding("NotificationType",
                    converter: (IValueConverter)FindResource("GlyphConverter", notificationLabel.Resources),
                    converterParameter: notificationLabel));
                grid.Children.Add(notificationLabel);

                var viewCell = new ViewCell { View = grid };
                return viewCell;
            }

            /// <summary>
            /// Loads Views/Chat/Styles.xaml from this assembly and wraps it as a merged dictionary
            /// inside an empty one. TryGetValue on the returned dictionary also searches that
            /// merged dictionary.
            /// </summary>
            private static ResourceDictionary LoadStyles()
            {
                var styles = new ResourceDictionary();
                styles.SetAndLoadSource(
                    new Uri("Styles.xaml", UriKind.RelativeOrAbsolute),
                    "Views/Chat/Styles.xaml",
                    typeof(RecentChatPage).GetTypeInfo().Assembly,
                    null);

                var resources = new ResourceDictionary();
                resources.MergedDictionaries.Add(styles);
                return resources;
            }

            /// <summary>
            /// Returns the first hit in the local dictionary, then the page, then the application.
            /// For example, "GlyphConverter" with messageIcon.Resources is found locally, while
            /// "TextConverter" without a local dictionary goes on to the page and then the app.
            /// Null checks let a missing page, resource set or application be skipped.
            /// </summary>
            private object FindResource(string key, ResourceDictionary local = null)
            {
                object value;
                if (local != null && local.TryGetValue(key, out value))
                {
                    return value;
                }

                if (page?.Resources != null && page.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                // Callers cast this null directly, so a missing key leaves the style or converter
                // unset.
                return null;
            }
        }
    }
}
