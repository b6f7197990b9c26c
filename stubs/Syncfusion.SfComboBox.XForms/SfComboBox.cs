// Stand-in for Syncfusion's SfComboBox (not served here): a Picker over DataSource (or ComboBoxSource), showing DisplayMemberPath, titled by Watermark.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public enum MultiSelectMode { None }
    public enum TokensWrapMode { None }

    public class DropDownButtonSettings
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public View View { get; set; }
    }

    public class SfComboBox : Picker
    {
        static BindableProperty P<T>(string name, T def = default) => Bp.P<SfComboBox, T>(name, def);

        public static readonly BindableProperty DataSourceProperty = Bp.P<SfComboBox, IEnumerable>(nameof(DataSource),
            changed: (b, o, n) => ((Picker)b).ItemsSource = n as IList ?? ((IEnumerable)n)?.Cast<object>().ToList());
        public static readonly BindableProperty DisplayMemberPathProperty = Bp.P<SfComboBox, string>(nameof(DisplayMemberPath),
            changed: (b, o, n) => ((Picker)b).ItemDisplayBinding = n == null ? null : new Binding((string)n));
        public static readonly BindableProperty ComboBoxSourceProperty = Bp.P<SfComboBox, List<string>>(nameof(ComboBoxSource),
            changed: (b, o, n) => ((Picker)b).ItemsSource = (IList)n);
        public static readonly BindableProperty WatermarkProperty = Bp.P<SfComboBox, string>(nameof(Watermark),
            changed: (b, o, n) => ((Picker)b).Title = (string)n);
        /// <summary>
        /// From here on the properties are only stored. The Picker never reads them, so they change
        /// nothing on screen, unlike in the real combo box.
        /// </summary>
        public static readonly BindableProperty WatermarkColorProperty = P(nameof(WatermarkColor), Color.Default);
        public static readonly BindableProperty TextSizeProperty = P(nameof(TextSize), 14d);
        public static readonly BindableProperty ShowBorderProperty = P(nameof(ShowBorder), true);
        public static readonly BindableProperty DropDownTextColorProperty = P(nameof(DropDownTextColor), Color.Default);
        public static readonly BindableProperty DropDownTextSizeProperty = P(nameof(DropDownTextSize), 14d);
        public static readonly BindableProperty DropDownItemFontFamilyProperty = P<string>(nameof(DropDownItemFontFamily));
        public static readonly BindableProperty DropDownCornerRadiusProperty = P<double>(nameof(DropDownCornerRadius));
        public static readonly BindableProperty EnableAutoSizeProperty = P<bool>(nameof(EnableAutoSize));
        public static readonly BindableProperty IsSelectedItemsVisibleInDropDownProperty = P(nameof(IsSelectedItemsVisibleInDropDown), true);
        public static readonly BindableProperty MultiSelectModeProperty = P<MultiSelectMode>(nameof(MultiSelectMode));
        public static readonly BindableProperty TokensWrapModeProperty = P<TokensWrapMode>(nameof(TokensWrapMode));
        public static readonly BindableProperty DropDownButtonSettingsProperty = P<DropDownButtonSettings>(nameof(DropDownButtonSettings));

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public List<string> ComboBoxSource { get => (List<string>)GetValue(ComboBoxSourceProperty); set => SetValue(ComboBoxSourceProperty, value); }
        public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
        public Color WatermarkColor { get => (Color)GetValue(WatermarkColorProperty); set => SetValue(WatermarkColorProperty, value); }
        public double TextSize { get => (double)GetValue(TextSizeProperty); set => SetValue(TextSizeProperty, value); }
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public Color DropDownTextColor { get => (Color)GetValue(DropDownTextColorProperty); set => SetValue(DropDownTextColorProperty, value); }
        public double DropDownTextSize { get => (double)GetValue(DropDownTextSizeProperty); set => SetValue(DropDownTextSizeProperty, value); }
        public string DropDownItemFontFamily { get => (string)GetValue(DropDownItemFontFamilyProperty); set => SetValue(DropDownItemFontFamilyProperty, value); }
        public double DropDownCornerRadius { get => (double)GetValue(DropDownCornerRadiusProperty); set => SetValue(DropDownCornerRadiusProperty, value); }
        public bool EnableAutoSize { get => (bool)GetValue(EnableAutoSizeProperty); set => SetValue(EnableAutoSizeProperty, value); }
        public bool IsSelectedItemsVisibleInDropDown { get => (bool)GetValue(IsSelectedItemsVisibleInDropDownProperty); set => SetValue(IsSelectedItemsVisibleInDropDownProperty, value); }
        public MultiSelectMode MultiSelectMode { get => (MultiSelectMode)GetValue(MultiSelectModeProperty); set => SetValue(MultiSelectModeProperty, value); }
        public TokensWrapMode TokensWrapMode { get => (TokensWrapMode)GetValue(TokensWrapModeProperty); set => SetValue(TokensWrapModeProperty, value); }
        public DropDownButtonSettings DropDownButtonSettings { get => (DropDownButtonSettings)GetValue(DropDownButtonSettingsProperty); set => SetValue(DropDownButtonSettingsProperty, value); }
    }
}
