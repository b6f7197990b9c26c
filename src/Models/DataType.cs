/*
 * Codes the kind of value a custom field holds, numbered explicitly from 1 to 20. No member is 0,
 * so a default DataType matches none of the named values.
 */
using System;

namespace Belvevel.Ops.Models
{
    public enum DataType
    {
        DateTime = 1,
        Date = 2,
        Time = 3,
        Duration = 4,
        PhoneNumber = 5,
        Currency = 6,
        Text = 7,
        Html = 8,
        MultilineText = 9,
        EmailAddress = 10,
        Password = 11,
        Url = 12,
        ImageUrl = 13,
        CreditCard = 14,
        PostalCode = 15,
        Upload = 16,
        Boolean = 17,
        Decimal = 18,
        DropDown = 19,
        MultiSelectDropDown = 20,
    }
}
