// Stand-in helpers shared (as a linked file) by the control stand-ins: bindable property shorthand and a vertical stack layout.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace StandIn
{
    internal static class Bp
    {
        public static BindableProperty P<TOwner, T>(string name, T def = default, BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), def, mode, propertyChanged: changed);
    }

    // Stacks the visible children top to bottom at their requested heights.
    internal static class VStack
    {
        public static SizeRequest Measure(IEnumerable<View> kids, double w)
        {
            double mw = 0, th = 0;
            foreach (var c in kids)
                if (c.IsVisible)
                {
                    var r = c.Measure(w, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request;
                    mw = Math.Max(mw, r.Width); th += r.Height;
                }
            return new SizeRequest(new Size(mw, th));
        }

        public static void Arrange(IEnumerable<View> kids, double x, double y, double w)
        {
            foreach (var c in kids)
                if (c.IsVisible)
                {
                    var h = c.Measure(w, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;
                    Layout.LayoutChildIntoBoundingRegion(c, new Rectangle(x, y, w, h));
                    y += h;
                }
        }
    }
}
