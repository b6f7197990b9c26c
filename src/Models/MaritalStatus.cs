using System;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Five marital states, with Married as the zero default.
    /// </summary>
    public enum MaritalStatus
    {
        Married,
        Single,
        Divorced,
        Seperated,
        Widowed
    }
}
