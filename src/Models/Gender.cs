/*
 * Three gender choices; an unset value defaults to Male, the zero member.
 */
namespace Belvevel.Ops.Models
{
    public enum Gender
    {
        Male,
        Female,
        Other
    }
}
