/*
 * Filters the documents list whenever SearchText changes, testing each row as a Document against
 * its DocumentName.
 */
using System;
using Belvevel.Ops.ViewModels.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The documents list; it shows only the documents whose name holds SearchText.</summary>
    public class SearchableDocumentsList : SfListView
    {
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SearchableDocumentsList), null,
            propertyChanged: (b, o, n) => ((SearchableDocumentsList)b).Search((string)n));

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        void Search(string text)
        {
            // Null or empty text clears the filter. The match ignores case, so "inv" keeps
            // "Invoice-2". A row that is not a Document, or has no DocumentName, yields null and
            // stays hidden while a search is active.
            DataSource.Filter = string.IsNullOrEmpty(text) ? null
                : new Predicate<object>(item => (item as Document)?.DocumentName?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            // Applies the new predicate to the rows already loaded.
            DataSource.RefreshFilter();
        }
    }
}
