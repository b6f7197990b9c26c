/*
 * Filters the rows in the Syncfusion data source each time SearchText changes. It matches by
 * reflection, so any row type with a string Name property works.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>A list of named rows; it shows only the rows whose Name holds SearchText.</summary>
    public class SearchableContactsList : SfListView
    {
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SearchableContactsList), null,
            propertyChanged: (b, o, n) => ((SearchableContactsList)b).Search((string)n));

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        void Search(string text)
        {
            // Null or empty text removes the filter. Otherwise the match ignores case, so "ann"
            // keeps "Joanna". A row with no Name property, or a null Name, yields null, which
            // fails the >= 0 test, so that row is hidden.
            DataSource.Filter = string.IsNullOrEmpty(text) ? null
                : new Predicate<object>(item => (item?.GetType().GetProperty("Name")?.GetValue(item) as string)?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            // Makes the view apply the new predicate to the rows it already holds.
            DataSource.RefreshFilter();
        }
    }
}
