using Belvevel.Ops.Controls;
using Belvevel.Ops.Converters;
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Belvevel.Ops.Views.Login
{
    /// <summary>
    /// The e-mail field of the sign-in and sign-up forms, bound to the inherited context's Email.
    /// Styles are dynamic, since the view is built before it joins a page.
    /// </summary>
    public class EmailEntry : ContentView
    {
        public EmailEntry()
        {
            var entry = new BorderlessEntry
            {
                StyleId = "EmailEntry",
                Placeholder = "Email",
                Keyboard = Keyboard.Email
            };
            entry.SetDynamicResource(StyleProperty, "EntryStyle");
            entry.SetBinding(Entry.TextProperty, "Email");

            var border = new SfBorder { Content = entry };
            border.SetDynamicResource(StyleProperty, "SfBorderStyle");
            border.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: new BooleanToColorConverter(), converterParameter: "0", source: entry));
            Content = border;
        }
    }
}
