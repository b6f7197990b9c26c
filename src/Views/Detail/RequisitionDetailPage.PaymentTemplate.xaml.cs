/*
 * Builds, in code, the row template for payment entries on the requisition detail page. Each row
 * is a grid with a circular avatar on the left spanning every row. The right column stacks a
 * description, a detail line, a tinted pill showing the task id, a right-aligned time and a
 * full-width separator. Colors and fonts are set as dynamic resources, so changes to those keys
 * reach rows already built. Text comes from one-way bindings against each row item.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.Views.Detail
{
    public partial class RequisitionDetailPage : ContentPage
    {
        #region Methods

        /// <summary>
        /// Builds one payment row in code; each call returns a new cell, so rows share no view
        /// instances. Bound paths (UserName, BackgroundColor, Description, Detail, TaskID, Time)
        /// must exist on the row item or the fields stay empty.
        /// </summary>
        private static ViewCell LoadPaymentTemplate()
        {
            ViewCell viewCell = new ViewCell();
            Grid grid = new Grid();
            // A dynamic resource rather than a fixed color, so the background follows later
            // changes to the "Gray-100" key.
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
            grid.RowSpacing = 0;
            grid.ColumnSpacing = 0;
            // The fixed height matches the avatar's vertical span: top margin 12 + size 48 +
            // bottom margin 41 = 101. Change these together.
            grid.HeightRequest = 101;

            // The four Auto rows hold the description, the detail, the task pill and the
            // separator. The avatar and the time label span all four.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            // The Auto column takes the avatar's width: 16 + 48 + 8 = 72 including margins. The
            // star column gets the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            Syncfusion.XForms.AvatarView.SfAvatarView avatarView = new Syncfusion.XForms.AvatarView.SfAvatarView();

            Grid.SetRowSpan(avatarView, 4);
            avatarView.Margin = new Thickness(16, 12, 8, 41);
            avatarView.SetBinding(Syncfusion.XForms.AvatarView.SfAvatarView.AvatarNameProperty, new Binding("UserName"));
            avatarView.SetDynamicResource(Syncfusion.XForms.AvatarView.SfAvatarView.InitialsColorProperty, "Gray-White");
            // Initials are built from the bound UserName, using two characters.
            avatarView.InitialsType = Syncfusion.XForms.AvatarView.InitialsType.DoubleCharacter;
            avatarView.SetBinding(Syncfusion.XForms.AvatarView.SfAvatarView.BackgroundColorProperty, new Binding("BackgroundColor"));
            avatarView.AvatarShape = Syncfusion.XForms.AvatarView.AvatarShape.Circle;
            avatarView.AvatarSize = Syncfusion.XForms.AvatarView.AvatarSize.MediumSize;
            avatarView.VerticalOptions = LayoutOptions.Start;
            avatarView.WidthRequest = 48;
            avatarView.HeightRequest = 48;
            avatarView.BorderWidth = 0;

            grid.Children.Add(avatarView);

            Label label = new Label();
            Grid.SetColumn(label, 1);
            label.Margin = new Thickness(8, 12, 16, 0);

            // With OneWay, changes on the row item update the label, and the label never writes
            // back to the item.
            label.SetBinding(Label.TextProperty, new Binding("Description") { Mode = BindingMode.OneWay });
            label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            label.FontSize = 14;
            // On Android the line height is a 1.5 multiplier. Elsewhere it is -1, the Label
            // default, which keeps the platform's own spacing.
            label.LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;
            label.LineBreakMode = LineBreakMode.TailTruncation;
            label.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");

            grid.Children.Add(label);

            Label detailLabel = new Label();
            Grid.SetRow(detailLabel, 1);
            Grid.SetColumn(detailLabel, 1);
            detailLabel.Margin = new Thickness(8, 0, 16, 8);

            detailLabel.SetBinding(Label.TextProperty, new Binding("Detail") { Mode = BindingMode.OneWay });
            detailLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            detailLabel.LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;
            detailLabel.LineBreakMode = LineBreakMode.TailTruncation;
            detailLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-medium");
            detailLabel.HeightRequest = 21;

            grid.Children.Add(detailLabel);

            // The button shares row 2 with taskIdLabel and is added first, so the label draws on
            // top. With no text and 0.08 opacity, the button shows only as a faint rounded pill
            // behind the id.
            Syncfusion.XForms.Buttons.SfButton sfButton = new Syncfusion.XForms.Buttons.SfButton();
            Grid.SetRow(sfButton, 2);
            Grid.SetColumn(sfButton, 1);
            sfButton.Margin = new Thickness(0, 0, 0, 12);
            sfButton.CornerRadius = new Thickness(12);
            sfButton.SetDynamicResource(Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, "Link");
            sfButton.Opacity = 0.08;
            sfButton.HorizontalOptions = LayoutOptions.Start;
            sfButton.WidthRequest = 65;
            sfButton.HeightRequest = 24;

            grid.Children.Add(sfButton);

            Label taskIdLabel = new Label();
            taskIdLabel.SetBinding(Label.TextProperty, new Binding("TaskID") { Mode = BindingMode.OneWay });
            Grid.SetRow(taskIdLabel, 2);
            Grid.SetColumn(taskIdLabel, 1);
            // The margins inset the id text inside the 65×24 pill drawn by the button in the same
            // cell.
            taskIdLabel.Margin = new Thickness(13, 3, 13, 15);
            taskIdLabel.SetDynamicResource(Label.TextColorProperty, "Link");
            taskIdLabel.FontSize = 12;
            taskIdLabel.HorizontalOptions = LayoutOptions.Start;
            taskIdLabel.LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;
            taskIdLabel.VerticalTextAlignment = TextAlignment.Center;
            taskIdLabel.HorizontalTextAlignment = TextAlignment.Center;
            taskIdLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
            grid.Children.Add(taskIdLabel);

            Label timeLabel = new Label();
            // The label spans all rows, and its top margin places it at the bottom. 68 + height 18
            // + bottom margin 15 = 101, the grid height. End alignment pins it to the right edge.
            Grid.SetRowSpan(timeLabel, 4);
            Grid.SetColumn(timeLabel, 1);
            timeLabel.Margin = new Thickness(0, 68, 16, 15);

            timeLabel.SetBinding(Label.TextProperty, new Binding("Time") { Mode = BindingMode.OneWay });
            timeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            timeLabel.FontSize = 12;
            timeLabel.LineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;
            timeLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            timeLabel.HorizontalOptions = LayoutOptions.End;
            timeLabel.HeightRequest = 18;

            grid.Children.Add(timeLabel);

            BoxView boxView = new BoxView();
            Grid.SetRow(boxView, 3);
            Grid.SetColumnSpan(boxView, 2);
            // "SeparatorStyle" must already be in the application resources when this runs. It is
            // read once here and not tracked like the dynamic resources above.
            boxView.Style = (Style)Application.Current.Resources["SeparatorStyle"];

            grid.Children.Add(boxView);

            // The grid becomes the cell's only view. Each call returns a fresh cell for the list
            // to use.
            viewCell.View = grid;
            return viewCell;
        }
        #endregion
    }
}
