using System.Threading.Tasks;
using Stripe;

namespace Belvevel.Ops.Models
{
    public partial class User
    {
        /// <summary>
        /// Has Stripe make a card token from this user's default payment method (PaymentInfo); a
        /// payment is charged with that token. A card Stripe cannot use throws a StripeException.
        /// </summary>
        public async Task<string> ValidateDefaultPaymentMethod()
        {
            var card = PaymentInfo ?? new CreditCard();
            var token = await new TokenService().CreateAsync(new TokenCreateOptions
            {
                Card = new TokenCardOptions
                {
                    Name = card.CardHolderName,
                    Number = card.CreditCardNumber,
                    ExpMonth = card.ExpiryMonth.ToString(),
                    ExpYear = card.ExpiryYear.ToString(),
                    Cvc = card.CvvNumber
                }
            });
            return token.Id;
        }
    }
}
