/*
 * Keeps a signature pad and the Points property in step, with _pad as the link between them. It is
 * set in OnAttachedTo and cleared on detach, so a Points value bound while no pad is attached is
 * only stored, and it reaches the pad at the next attach.
 */
using System;
using System.Collections.Generic;
using Belvevel.Ops.Controls;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.SignaturePad
{
    /// <summary>
    /// Binds the pad's points both ways: each stroke or clear sends them to Points, and Points set
    /// from the binding go on the pad. Takes the pad's binding context.
    /// </summary>
    public class CaptureSignaturePointsBehavior : Behavior<ESignaturePadView>
    {
        /// <summary>
        /// The callback touches the pad only while one is attached; with no pad attached, a new
        /// value is only held.
        /// </summary>
        public static readonly BindableProperty PointsProperty = BindableProperty.Create(nameof(Points), typeof(IEnumerable<Point>), typeof(CaptureSignaturePointsBehavior), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if (((CaptureSignaturePointsBehavior)b)._pad is ESignaturePadView pad) pad.Points = (IEnumerable<Point>)n; });

        ESignaturePadView _pad;

        public IEnumerable<Point> Points
        {
            get => (IEnumerable<Point>)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        protected override void OnAttachedTo(ESignaturePadView pad)
        {
            base.OnAttachedTo(pad);
            _pad = pad;
            // The context is copied before Points is read below, so a binding on Points has
            // already resolved against the pad's model by then.
            BindingContext = pad.BindingContext;
            pad.BindingContextChanged += OnPadBindingContextChanged;
            pad.StrokeCompleted += OnPadPointsChanged;
            pad.Cleared += OnPadPointsChanged;
            // Whatever the binding supplied, null included, goes onto the pad at attach time.
            pad.Points = Points;
        }

        protected override void OnDetachingFrom(ESignaturePadView pad)
        {
            pad.BindingContextChanged -= OnPadBindingContextChanged;
            pad.StrokeCompleted -= OnPadPointsChanged;
            pad.Cleared -= OnPadPointsChanged;
            // From here on, a change to Points no longer reaches the pad.
            _pad = null;
            base.OnDetachingFrom(pad);
        }

        void OnPadBindingContextChanged(object sender, EventArgs e) => BindingContext = _pad.BindingContext;

        /// <summary>
        /// Stroke completion and clearing both copy the pad's whole point set, so a clear writes
        /// the emptied points back through the two-way binding.
        /// </summary>
        void OnPadPointsChanged(object sender, EventArgs e) => Points = _pad.Points;
    }
}
