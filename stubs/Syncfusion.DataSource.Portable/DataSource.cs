// Stand-in for Syncfusion's DataSource (not served here): filters, sorts and groups the items a list shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Syncfusion.SfListView.XForms")]

namespace Syncfusion.DataSource
{
    public enum ListSortDirection { Ascending }

    public class SortDescriptor
    {
        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
    }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
        public Func<object, object> KeySelector { get; set; }
        public IComparer<GroupResult> Comparer { get; set; }
    }

    public class GroupResult
    {
        public object Key { get; internal set; }
        public IList<object> Items { get; } = new List<object>();
    }

    public class DataSource
    {
        public DataSource()
        {
            SortDescriptors.CollectionChanged += (s, e) => Changed?.Invoke();
            GroupDescriptors.CollectionChanged += (s, e) => Changed?.Invoke();
        }

        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();
        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();
        public Predicate<object> Filter { get; set; }

        public void RefreshFilter() => Changed?.Invoke();

        internal event Action Changed;

        // The items to show: filtered, sorted ascending (stable) on the first sort descriptor, and grouped by the first group descriptor (groups by key, ascending, or by the descriptor's Comparer); null when not grouped.
        internal List<object> Arrange(IEnumerable source, out List<GroupResult> groups)
        {
            IEnumerable<object> items = (source ?? new object[0]).Cast<object>();
            if (Filter != null) items = items.Where(i => Filter(i));
            var d = SortDescriptors.FirstOrDefault();
            var list = (d == null ? items : items.OrderBy(i => Value(i, d.PropertyName), Cmp)).ToList();
            groups = null;
            var g = GroupDescriptors.FirstOrDefault();
            if (g == null) return list;
            groups = new List<GroupResult>();
            foreach (var i in list)
            {
                var k = g.KeySelector != null ? g.KeySelector(i) : Value(i, g.PropertyName);
                var r = groups.FirstOrDefault(x => Equals(x.Key, k));
                if (r == null) groups.Add(r = new GroupResult { Key = k });
                r.Items.Add(i);
            }
            groups = (g.Comparer != null ? groups.OrderBy(x => x, g.Comparer) : groups.OrderBy(x => x.Key, Cmp)).ToList();
            return list;
        }

        // Property names match without regard to case ("name" finds Name).
        static object Value(object item, string name) => item?.GetType().GetProperty(name ?? "",
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(item);

        static readonly IComparer<object> Cmp = Comparer<object>.Create((a, b) =>
            a == null ? (b == null ? 0 : -1) : b == null ? 1
            : a is string sa && b is string sb ? string.Compare(sa, sb, StringComparison.CurrentCultureIgnoreCase)
            : a is IComparable ca && a.GetType() == b.GetType() ? ca.CompareTo(b)
            : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase));
    }
}

