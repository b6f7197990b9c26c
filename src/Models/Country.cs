/*
 * Lists supported countries; Canada is the single member and therefore the default value.
 */
namespace Belvevel.Ops.Models
{
    public enum Country
    {
        Canada
    }
}
