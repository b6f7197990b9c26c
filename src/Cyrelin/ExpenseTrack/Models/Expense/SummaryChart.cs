/*
 * Holds chart data for data binding: SummaryChart pairs a list of items, such as PriceSummaryInfo
 * name-and-total rows, with label and value properties, and raises a change notification only when
 * Data is replaced.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Cyrelin.ExpenseTrack.Models.Expense
{
    public class PriceSummaryInfo
    {
        public string CategoryName { get; set; }
        public decimal Total { get; set; }
    }
    public class SummaryChart<T> : BindableObject
    {

        private List<T> _data;
        public List<T> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Only assigning a new list notifies bindings; adding to or editing the current
                // list raises nothing here.
                OnPropertyChanged(nameof(Data));
            }
        }

        public string Name { get; set; }

        public string Category { get; set; }
        public decimal CategoryValue { get; set; }

        public string SubCategory { get; set; }

        public decimal SubCategoryValue { get; set; }
    }
}
