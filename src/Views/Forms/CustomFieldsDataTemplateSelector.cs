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
            // Any data type not matched below keeps this plain text template.
            DataTemplate _DataTemplate = TextEntryTemplate;
            // The item must be a CustomField: any other type throws InvalidCastException here, and
            // a null item throws NullReferenceException when DataType is read.
            var _CustomField = (CustomField)item;

            switch (_CustomField.DataType)
            {
                // Date and DateTime share one template.
                case DataType.Date:
                case DataType.DateTime:
                    _DataTemplate = DateTimeEntryTemplate;
                    break;
                case DataType.Decimal:
                    _DataTemplate = DecimalEntryTemplate;
                    break;
                case DataType.Currency:
                    _DataTemplate = DecimalEntryTemplate;
                    break;
                case DataType.Boolean:
                    _DataTemplate = CheckboxEntryTemplate;
                    break;
                // Single and multi-select lists share one template.
                case DataType.DropDown:
                case DataType.MultiSelectDropDown:
                    _DataTemplate = DropDownEntryTemplate;
                    break;
            }

            return _DataTemplate;
        }
    }
}
