/*
 * Holds a payment record and the outcome of a payment attempt. Payment ties itself to its
 * requisition through SourceId and SourceNumber and keeps the token it was charged with;
 * PaymentResult reports success and a status text.
 */
using System;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A charge (Credit) or a refund against a requisition (SourceId).
    /// </summary>
    public class Payment : BaseModel
    {
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string Token { get; set; }
        public string SourceId { get; set; }
        public string SourceNumber { get; set; }
        public string UserId { get; set; }
        public string Description { get; set; }
        public PaymentType PaymentType { get; set; }
        public string Status { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class PaymentResult
    {
        public bool IsSuccess { get; set; }
        public string Status { get; set; }
    }
}
