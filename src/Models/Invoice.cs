/*
 * Holds an invoice's requisition, client, account and user details along with its line items, and
 * derives money figures from them. Price sums the line item amounts, HST adds 13 percent of Price
 * rounded to cents, and Total combines the two. The processing fee gets the same tax treatment on
 * its own. CentsPart and AmountInWords both read Price, so they leave out tax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvevel.Ops.Extensions;

namespace Belvevel.Ops.Models
{
    public class Invoice : BaseModel
    {
        public Invoice()
        {
            // Starts with an empty set so that Price, HST and ChequePrice work before any item is
            // added; if LineItems is set to null, Price throws.
            LineItems = new HashSet<InvoiceLineItem>();
        }

        public string Number { get; set; }

        public string RequisitionId { get; set; }

        public string RequisitionNumber { get; set; }

        public string RequisitionType { get; set; }

        public string ClientId { get; set; }

        public string ClientName { get; set; }

        public string ClientAddress { get; set; }

        public string AccountId { get; set; }

        public string AccountCompanyName { get; set; }

        public string AccountAddress { get; set; }

        public string ClaimNumber { get; set; }

        public string MatterNumber { get; set; }

        public string UserId { get; set; }

        public string UserFullName { get; set; }

        public ICollection<InvoiceLineItem> LineItems { get; set; }

        public Decimal ProcessingFee { get; set; }

        public Decimal AdditionalFees { get; set; }

        public Decimal ProcessingFeeHST
        {
            get
            {
                Decimal total = this.ProcessingFee;
                // Tax is total times 1.13 minus total, rounded to two places with banker's
                // rounding. A 10.50 fee gives 1.365, which rounds to 1.36.
                Decimal hstTotal = Math.Round((total * 1.13M) - total, 2);
                return hstTotal;
            }
        }

        public Decimal ProcessingFeeTotal => this.ProcessingFee + this.ProcessingFeeHST;

        /// <summary>
        /// Amount of the first line item only; zero when LineItems is empty.
        /// </summary>
        public Decimal ChequePrice => this.LineItems.FirstOrDefault()?.Amount ?? 0M;

        public Decimal Price
        {
            get
            {
                Decimal price = new Decimal();
                // An empty LineItems gives zero, and each item's Amount is already rounded to
                // cents.
                foreach (InvoiceLineItem li in LineItems)
                {
                    price += li.Amount;
                }
                return price;
            }
        }

        public Decimal HST
        {
            get
            {
                Decimal total = this.Price;
                Decimal hstTotal = Math.Round((total * 1.13M) - total, 2);
                return hstTotal;
            }
        }

        public Decimal Total => this.Price + this.HST;

        public string AmountInWords => this.Price.ToWords();

        public string CentsPart
        {
            get
            {
                // For a Price of 1234.50 the fraction is 0.50, which formats as "0.50"; removing
                // the leading "0." leaves "50".
                Decimal fraction = this.Price - Math.Truncate(this.Price);
                return fraction.ToString("0.00").Remove(0, 2);
            }

        }


    }
}
