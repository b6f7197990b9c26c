/*
 * Declares a named string value typed by DataType, along with a list of string key-value pairs.
 */
using System.Collections.Generic;
namespace Belvevel.Ops.Models
{
    public interface ICustomField
    {
        string Name { get; set; }
        string Value { get; set; }
        DataType DataType { get; set; }
        List<FieldKeyValue<string, string >> KeyValues { get; set; }
    }
}
