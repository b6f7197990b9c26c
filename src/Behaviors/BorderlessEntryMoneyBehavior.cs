/*
 * Rejects any keystroke that would leave the entry's text outside the money pattern by putting
 * back the text it had before. The TextChanged handler is hooked on attach and unhooked on detach.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors
{
    /// <summary>Keeps an entry's text an amount of money: digits with at most two decimals.</summary>
    public class BorderlessEntryMoneyBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Every part is optional, so "12", "12." and ",5" all match, while "12.345" and "1a" fail.
        /// </summary>
        static readonly Regex Money = new Regex(@"^\d*([.,]\d{0,2})?$");

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text is always allowed. A failing value such as "3.456" puts back the old
            // "3.45", which raises TextChanged again and then passes.
            if (!string.IsNullOrEmpty(e.NewTextValue) && !Money.IsMatch(e.NewTextValue))
                ((Entry)sender).Text = e.OldTextValue;
        }
    }
}
