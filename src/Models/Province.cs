/*
 * Thirteen two-letter region codes, with AB as the zero default.
 */
namespace Belvevel.Ops.Models
{
    public enum Province
    {
        AB,
        BC,
        NB,
        NL,
        NU,
        NT,
        NS,
        MB,
        PE,
        SK,
        ON,
        QC,
        YT
    }
}
