using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Belvevel.Ops.Helpers
{
    /// <summary>
    /// Attached CornerRadius for an SfBorder, given for left-to-right; under a right-to-left
    /// layout the left and right corners are swapped before it is set on the border.
    /// </summary>
    public static class RTLHelper
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(Thickness), typeof(RTLHelper), default(Thickness), propertyChanged: OnCornerRadiusChanged);

        public static Thickness GetCornerRadius(BindableObject view)
        {
            return (Thickness)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(BindableObject view, Thickness value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radius = (Thickness)newValue;
            if (Device.FlowDirection == FlowDirection.RightToLeft)
                radius = new Thickness(radius.Top, radius.Left, radius.Bottom, radius.Right);
            bindable.SetValue(SfBorder.CornerRadiusProperty, radius);
        }
    }
}
