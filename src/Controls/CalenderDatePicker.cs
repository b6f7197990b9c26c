using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The date picker of the date fields; its Date binds two-way to the field's value.</summary>
    public class CalenderDatePicker : DatePicker
    {
    }
}
