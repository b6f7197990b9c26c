/*
 * Builds a horizontal title bar from a control template set in the constructor. The template holds
 * two content slots and a label, each bound back to this view's own properties through
 * TemplatedParent. Later changes to LeadingView, TrailingView or Title reach the bar through those
 * bindings, with no change handlers.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>
    /// A title bar: LeadingView, the Title as a label, then TrailingView, laid out by a control
    /// template, so a {TemplateBinding} inside the slot views reaches this view.
    /// </summary>
    public class TitleView : ContentView
    {
        public static readonly BindableProperty LeadingViewProperty =
            BindableProperty.Create(nameof(LeadingView), typeof(View), typeof(TitleView));

        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(TitleView));

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TitleView));

        public TitleView()
        {
            // The factory runs each time the template is applied, so every TitleView gets its own
            // label and slots.
            ControlTemplate = new ControlTemplate(() =>
            {
                // FillAndExpand lets the title take the width the two slots leave, which pushes
                // the trailing slot to the right end.
                var title = new Label { FontSize = 16, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center };
                // TemplatedParent makes the label read this TitleView's Title rather than a
                // property of its binding context.
                title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: RelativeBindingSource.TemplatedParent));
                // Dynamic resources follow the app's font and colour entries, including later
                // changes to them. If an entry is missing, the label keeps its default.
                title.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
                title.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(8, 4),
                    Children = { Slot(nameof(LeadingView)), title, Slot(nameof(TrailingView)) }
                };
            });
        }

        public View LeadingView
        {
            get { return (View)GetValue(LeadingViewProperty); }
            set { SetValue(LeadingViewProperty, value); }
        }

        public View TrailingView
        {
            get { return (View)GetValue(TrailingViewProperty); }
            set { SetValue(TrailingViewProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Wraps one slot property in a ContentView whose Content is bound to it, so an unset slot
        /// leaves an empty ContentView in the row.
        /// </summary>
        static View Slot(string property)
        {
            var slot = new ContentView { VerticalOptions = LayoutOptions.Center };
            // ContentProperty here is ContentView's inherited property, and the binding's source
            // is the TitleView that owns the template.
            slot.SetBinding(ContentProperty, new Binding(property, source: RelativeBindingSource.TemplatedParent));
            return slot;
        }
    }
}
