/*
 * Bundles an arbitrary model object with optional async back and OK button handlers, each of which
 * produces a bool.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Belvevel.Ops.AppLayout.Models
{
    public class TemplateModel
    {
        #region Properties

        public Func<Task<bool>> PageBackButtonPressedFunc { get; set; }
        public Func<Task<bool>> PageOkButtonPressedFunc { get; set; }
        public object Model { get; set; }
        #endregion
    }
}
