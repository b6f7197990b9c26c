/*
 * Declares card details with a billing address and an async Validate that returns a string. Expiry
 * month and year are stored as separate integers.
 */
using System.Threading.Tasks;

namespace Belvevel.Ops.Models
{
    public interface ICreditCard
    {
        string CardHolderName { get; set; }
        string CreditCardNumber { get; set; }
        int ExpiryMonth { get; set; }
        int ExpiryYear { get; set; }
        string CvvNumber { get; set; }
        Address BillingAddress { get; set; }
        bool IsActive { get; set; }

        Task<string> Validate();
    }
}
