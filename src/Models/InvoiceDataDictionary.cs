/*
 * Flattens an invoice into string keys and values so that fields can be looked up by name.
 * Enumeration first yields every readable public String, Decimal, DateTime or byte-array property
 * of Invoice through the base class, including computed ones such as Total and HST. It then yields
 * four entries for each line item. CreateDataDictionary drains that enumeration into a Dictionary.
 */
using System.Collections.Generic;
using Belvevel.Ops.Extensions;

namespace Belvevel.Ops.Models
{
    public class InvoiceDataDictionary : ModelEnumerator<Invoice>
    {
        public InvoiceDataDictionary(Invoice invoice) : base(invoice)
        {
        }

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            IList<KeyValuePair<string, object>> simpleProperties;
            simpleProperties = GetModelSimplePropertyKeyValues();
            if (simpleProperties != null)
            {
                foreach (var item in simpleProperties)
                {
                    yield return item;
                }
            }

            if (EnumeratorModel != null)
            {
                if (EnumeratorModel.LineItems != null)
                {
                // Items are numbered from 1 in the order LineItems enumerates them, so the second
                // item's rate is keyed "Invoice.InvoiceLineItem2.Rate".
                var lineNum = 0;
                foreach (var li in EnumeratorModel.LineItems) {
                    ++lineNum;
                    yield return new KeyValuePair<string, object>($"{nameof(Invoice)}.{nameof(InvoiceLineItem)}{lineNum.ToString()}.{nameof(InvoiceLineItem.Quantity)}", li.Quantity);
                    yield return new KeyValuePair<string, object>($"{nameof(Invoice)}.{nameof(InvoiceLineItem)}{lineNum.ToString()}.{nameof(InvoiceLineItem.Description)}", li.Description);
                    yield return new KeyValuePair<string, object>($"{nameof(Invoice)}.{nameof(InvoiceLineItem)}{lineNum.ToString()}.{nameof(InvoiceLineItem.Rate)}", li.Rate);
                    yield return new KeyValuePair<string, object>($"{nameof(Invoice)}.{nameof(InvoiceLineItem)}{lineNum.ToString()}.{nameof(InvoiceLineItem.Amount)}", li.Amount);
                    
                } }
            }

        }

        public static IDictionary<string, object> CreateDataDictionary(Invoice invoice)
        {
            // A null invoice yields null rather than an empty dictionary.
            if (invoice == null)
                return null;
            
            var dict = new Dictionary<string, object>();
            var enumerator = new InvoiceDataDictionary(invoice);
            enumerator.ForEach(p => {
                // Add throws if a key repeats, so keys must stay unique across the properties and
                // the line items.
                dict.Add(p.Key, p.Value);
            });
            return dict;
        }
    }
}
