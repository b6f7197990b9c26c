using System.Windows.Input;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>
    /// Attached BackButtonCommand of a page: the page's own back arrow is replaced by a "Back"
    /// toolbar item that runs the command with the page as parameter.
    /// </summary>
    public static class NavigationPageBackButtonBehavior
    {
        public static readonly BindableProperty BackButtonCommandProperty =
            BindableProperty.CreateAttached("BackButtonCommand", typeof(ICommand), typeof(NavigationPageBackButtonBehavior), null, propertyChanged: OnCommandChanged);

        public static ICommand GetBackButtonCommand(BindableObject page)
        {
            return (ICommand)page.GetValue(BackButtonCommandProperty);
        }

        public static void SetBackButtonCommand(BindableObject page, ICommand value)
        {
            page.SetValue(BackButtonCommandProperty, value);
        }

        static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var page = bindable as Page;
            if (page == null) return;
            foreach (var old in page.ToolbarItems)
                if (old.StyleId == "BackButton") { page.ToolbarItems.Remove(old); break; }
            NavigationPage.SetHasBackButton(page, newValue == null);
            if (newValue != null)
                page.ToolbarItems.Insert(0, new ToolbarItem { Text = "Back", StyleId = "BackButton", Command = (ICommand)newValue, CommandParameter = page });
        }
    }
}
