/*
 * Document categories, with Document as the zero default and Other as the last member.
 */
namespace Belvevel.Ops.Models
{
    public enum DocumentType
    {
        Document,
        Invoice,
        Cheque,
        Retainer,
        Questionnaire,
        Other
    }
}
