/*
 * Represents one invoice row whose Amount is Quantity times Rate rounded to cents; for example,
 * 2.5 × 3.333 = 8.3325 gives 8.33.
 */
using System;

namespace Belvevel.Ops.Models
{
    public class InvoiceLineItem : BaseModel
    {
         public decimal Quantity { get; set; }

        public string Description { get; set; }

        public decimal Rate { get; set; }

        public decimal Amount => Math.Round(this.Quantity * this.Rate,2);

        public InvoiceLineItem()
        {

        }
    }
}
