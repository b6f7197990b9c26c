/*
 * A plain Xamarin Forms view that carries a settable Page in Template and adds no layout or
 * rendering logic of its own.
 */
using Xamarin.Forms;

namespace Belvevel.Ops.AppLayout.Controls
{
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class TemplateHostView : View
    {
        #region Properties
        public Page Template { get; set; }
        #endregion

        #region Constructors
        public TemplateHostView()
        {
        }
        #endregion
    }
}
