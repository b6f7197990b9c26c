/*
 * Two payment kinds, credit or refund, with Credit as the zero default.
 */
namespace Belvevel.Ops.Models
{
    public enum PaymentType
    {
        Credit,
		Refund
    }
}
