/*
 * Builds the data templates for form field cells. Each method returns a DataTemplate whose lambda
 * creates a new entry view for every cell and wraps it in a ViewCell. Each view's IsReadOnly is
 * bound to the cell item's IsReadOnly property, and its ParentBindingContext to the BindingContext
 * of myFilePage.
 */
using Belvevel.Ops.Views.Templates;
using Xamarin.Forms;

namespace Belvevel.Ops.Views.Forms
{
    public partial class MyFilePage : ContentPage
    {
        private DataTemplate CreateTextEntryTemplate()
        {
            return new DataTemplate(() =>
            {
                var entry = new TextEntryTemplate();
                // With no source given, the path resolves against the cell's own item, so each
                // field sets its own read-only state.
                entry.SetBinding(TextEntryTemplate.IsReadOnlyProperty, "IsReadOnly");
                // An explicit source is needed because the cell's binding context is its item, not
                // the page's.
                entry.SetBinding(TemplateBase.ParentBindingContextProperty, new Binding("BindingContext", source: myFilePage));
                return new ViewCell { View = entry };
            });
        }

        private DataTemplate CreateDateTimeEntryTemplate()
        {
            return new DataTemplate(() =>
            {
                var entry = new DateTimeEntryTemplate();
                entry.SetBinding(DateTimeEntryTemplate.IsReadOnlyProperty, "IsReadOnly");
                entry.SetBinding(TemplateBase.ParentBindingContextProperty, new Binding("BindingContext", source: myFilePage));
                return new ViewCell { View = entry };
            });
        }

        private DataTemplate CreateDecimalEntryTemplate()
        {
            return new DataTemplate(() =>
            {
                // Decimal fields use the currency entry view.
                var entry = new CurrencyEntryTemplate();
                entry.SetBinding(TemplateBase.ParentBindingContextProperty, new Binding("BindingContext", source: myFilePage));
                entry.SetBinding(CurrencyEntryTemplate.IsReadOnlyProperty, "IsReadOnly");
                return new ViewCell { View = entry };
            });
        }

        private DataTemplate CreateCheckBoxEntryTemplate()
        {
            return new DataTemplate(() =>
            {
                var entry = new CheckBoxEntryTemplate();
                entry.SetBinding(TemplateBase.ParentBindingContextProperty, new Binding("BindingContext", source: myFilePage));
                entry.SetBinding(CheckBoxEntryTemplate.IsReadOnlyProperty, "IsReadOnly");
                return new ViewCell { View = entry };
            });
        }
    }
}
