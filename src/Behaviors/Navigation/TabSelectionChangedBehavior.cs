using System;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>
    /// Attached to a tab page through Behavior: raises OnSelectionChanged (sender = the page) each
    /// time the page's TabbedPage selects it.
    /// </summary>
    public class TabSelectionChangedBehavior
    {
        public static readonly BindableProperty BehaviorProperty =
            BindableProperty.CreateAttached("Behavior", typeof(TabSelectionChangedBehavior), typeof(TabSelectionChangedBehavior), null, propertyChanged: OnBehaviorChanged);

        public event EventHandler OnSelectionChanged;

        public static TabSelectionChangedBehavior GetBehavior(BindableObject page)
        {
            return (TabSelectionChangedBehavior)page.GetValue(BehaviorProperty);
        }

        public static void SetBehavior(BindableObject page, TabSelectionChangedBehavior value)
        {
            page.SetValue(BehaviorProperty, value);
        }

        static void OnBehaviorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var page = bindable as Page;
            if (page != null)
                page.Appearing += OnAppearing;
        }

        static void OnAppearing(object sender, EventArgs e)
        {
            var page = (Page)sender;
            var behavior = GetBehavior(page);
            if (behavior != null && page.Parent is TabbedPage)
                behavior.OnSelectionChanged?.Invoke(page, EventArgs.Empty);
        }
    }
}
