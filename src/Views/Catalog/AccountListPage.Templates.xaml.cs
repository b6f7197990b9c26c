/*
 * Builds in code the two cell templates of the account list: one row per account and one header
 * per group. Each loader reads styles, fonts, a converter and a glyph from the page's static
 * resources through root. It attaches theme colors as dynamic resources, so the cells follow later
 * resource changes. Each call to LoadDataTemplate returns a new ViewCell whose bindings have no
 * explicit source and resolve against the binding context the list gives that cell.
 */
using Acr.UserDialogs;
using Belvevel.Ops.Behaviors.Navigation;
using Belvevel.Ops.Controls;
using Belvevel.Ops.ViewModels.Catalog;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
	public partial class AccountListPage : IPickList
	{
        #region Templates

        /// <summary>
        /// One account row: avatar with the enabled badge, company, full name, e-mail and the
        /// creation date.
        /// </summary>
        private class ItemTemplateLoader
        {
            internal object[] parentValues;
            /// <summary>
            /// Must be set before LoadDataTemplate runs, because every static resource lookup goes
            /// through this page reference.
            /// </summary>
            internal AccountListPage root;

            /// <summary>
            /// Builds a fresh cell on each call, so no views are shared between rows. Bindings
            /// expect an item that exposes Enabled, CompanyName, FullName, Email and CreatedDate.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Column 0 (auto) holds the avatar, column 1 (star) takes the remaining width for
                // the text, and column 2 (auto) holds the date. The three auto rows stack company
                // name, full name and e-mail.
                var grid = new Grid
                {
                    StyleId = "Grid",
                    Padding = new Thickness(16, 12),
                    ColumnSpacing = 16,
                    RowSpacing = 2,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var badgeSetting = new BadgeSetting
                {
                    BadgeAlignment = BadgeAlignment.End,
                    BadgePosition = BadgePosition.BottomRight,
                    BadgeType = BadgeType.None,
                    StrokeWidth = 1
                };
                // Dynamic rather than static lookups, so the badge colors update if the "Green" or
                // "Gray-White" resources are replaced at runtime.
                badgeSetting.SetDynamicResource(BadgeSetting.BackgroundColorProperty, "Green");
                badgeSetting.SetDynamicResource(BadgeSetting.StrokeProperty, "Gray-White");
                // The converter maps the bound Enabled value to the icon drawn at the avatar's
                // bottom-right corner.
                badgeSetting.SetBinding(BadgeSetting.BadgeIconProperty, new Binding("Enabled", converter: (IValueConverter)root.GetStaticResource("BadgeConverter")));

                var border = new SfBorder
                {
                    Style = (Style)root.GetStaticResource("ProfileBorderStyle"),
                    Content = new Image { HeightRequest = 40, WidthRequest = 40, Style = (Style)root.GetStaticResource("AvatarIconStyle") }
                };
                border.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
                border.SetDynamicResource(SfBorder.BorderColorProperty, "Gray-White");

                var badgeView = new SfBadgeView { StyleId = "BadgeView", BadgeSettings = badgeSetting, Content = border };
                // With no column set it stays in column 0, and spanning all three rows keeps the
                // avatar beside the whole text block.
                Grid.SetRowSpan(badgeView, 3);

                var companyName = new Label
                {
                    FontFamily = (string)root.GetStaticResource("Montserrat-SemiBold"),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    LineHeight = Device.RuntimePlatform == Device.iOS ? -1 : 1.5
                };
                // Tail truncation keeps a long company name on one line inside the star column, so
                // it never pushes the date column.
                companyName.SetBinding(Label.TextProperty, "CompanyName");
                companyName.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                // Row is left at its default of 0, which puts the company name at the top of the
                // text column.
                Grid.SetColumn(companyName, 1);

                var messageLabel = new Label { StyleId = "MessageLabel", Style = (Style)root.GetStaticResource("MessageTextStyle") };
                messageLabel.SetBinding(Label.TextProperty, "Email");
                var mail = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label { StyleId = "MessageIcon", Style = (Style)root.GetStaticResource("MessageIconStyle"), Text = (string)root.GetStaticResource("Mail") },
                        messageLabel
                    }
                };
                // The e-mail line, a mail glyph followed by the address, goes in the third row.
                Grid.SetRow(mail, 2);
                Grid.SetColumn(mail, 1);

                // The full name is bound through a Span inside FormattedText, so the label keeps
                // MessageTextStyle while its text comes from the span.
                var fullName = new Span();
                fullName.SetBinding(Span.TextProperty, "FullName");
                var name = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { new Label { Style = (Style)root.GetStaticResource("MessageTextStyle"), FormattedText = new FormattedString { Spans = { fullName } } } }
                };
                Grid.SetRow(name, 1);
                Grid.SetColumn(name, 1);

                var createdDate = new Label { Style = (Style)root.GetStaticResource("TimeTextStyle") };
                // Formats the date as zero-padded day and month followed by a four-digit year. In
                // .NET formatting, "/" is replaced by the current culture's date separator.
                createdDate.SetBinding(Label.TextProperty, "CreatedDate", stringFormat: "{0:dd/MM/yyyy}");
                // Row 0 and column 2 put the date in the top-right corner, level with the company
                // name.
                Grid.SetColumn(createdDate, 2);

                // Positions come from the attached Grid properties set above, so the order of
                // these adds only affects which child draws on top.
                grid.Children.Add(badgeView);
                grid.Children.Add(companyName);
                grid.Children.Add(mail);
                grid.Children.Add(name);
                grid.Children.Add(createdDate);

                return new ViewCell { View = grid };
            }
        }

        /// <summary>
        /// Builds the header cell for each group: a fixed-height colored strip showing the group's
        /// key.
        /// </summary>
        private class GroupHeaderTemplateLoader
        {
            internal object[] parentValues;
            internal AccountListPage root;

            internal object LoadDataTemplate()
            {
                var headerLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40
                };
                headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");

                var headerLabel = new Label();
                // Binds to Key on the group object, so the grouped source must expose a Key
                // property.
                headerLabel.SetBinding(Label.TextProperty, "Key");
                headerLabel.FontSize = 16;
                headerLabel.Margin = new Thickness(16, 8);
                headerLabel.FontFamily = (string)root.GetStaticResource("Montserrat-Medium");
                headerLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                headerLabel.VerticalOptions = LayoutOptions.Center;
                headerLabel.HorizontalOptions = LayoutOptions.Start;

                headerLayout.Children.Add(headerLabel);

                // The view is wrapped in a ViewCell, like the item template, because the list
                // expects cells.
                return new ViewCell { View = headerLayout };
            }
        }

        #endregion
    }
}
