namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Six name honorifics, with Mr as the zero default.
    /// </summary>
    public enum Title
    {
        Mr,
        Mrs,
        Miss,
        Ms,
        Sir,
        Dr
    }
}
