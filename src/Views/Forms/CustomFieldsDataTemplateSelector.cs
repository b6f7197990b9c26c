/*
 * Chooses the entry template for each custom field in a Xamarin.Forms list by switching on the
 * field's DataType, and falls back to the text template for any type without its own case. The
 * template properties must be assigned before items are templated, because a property left unset
 * is returned as null.
 */
using System;
using Xamarin.Forms;

using Belvevel.Ops.Models;

namespace Belvevel.Ops.Views.Forms
{
    public class CustomFieldsDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextEntryTemplate { get; set; }

        public DataTemplate DateTimeEntryTemplate { get; set; }

        public DataTemplate DecimalEntryTemplate { get; set; }

        public DataTemplate CurrencyEntryTemplate { get; set; }

        public DataTemplate CheckboxEntryTemplate { get; set; }

        public DataTemplate DropDownEntryTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The default covers text fields and any DataType not matched below.
            DataTemplate template = TextEntryTemplate;
            // The cast throws InvalidCastException for any item that is not a CustomField, so the
            // bound collection must hold only CustomField objects.
            var customField = (CustomField)item;

            switch (customField.DataType)
            {
                // Date and DateTime fields share one template.
                case DataType.Date:
                case DataType.DateTime:
                    template = DateTimeEntryTemplate;
                    break;
                case DataType.Decimal:
                    template = DecimalEntryTemplate;
                    break;
                case DataType.Currency:
                    template = DecimalEntryTemplate;
                    break;
                case DataType.Boolean:
                    template = CheckboxEntryTemplate;
                    break;
                // Single and multi-select drop-downs share one template.
                case DataType.DropDown:
                case DataType.MultiSelectDropDown:
                    template = DropDownEntryTemplate;
                    break;
            }

            return template;
        }
    }
}
