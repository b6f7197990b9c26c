/*
 * Defines an async callback that takes an untyped parameter and yields a bool result.
 */
using System.Threading.Tasks;

namespace Belvevel.Ops.AppLayout.Models
{
    public delegate Task<bool> ItemSelectedDelegate(object param);
}
