/*
 * Renders the pad's points onto a white canvas sized to the drawing, encodes it as PNG and returns
 * the bytes in an already completed task.
 */
using System.Linq;
using System.Threading.Tasks;
using SignaturePad.Forms;
using SkiaSharp;

namespace Belvevel.Ops.Controls
{
    /// <summary>The signature pad; its image is the points drawn as one line in StrokeColor and StrokeWidth, as PNG bytes.</summary>
    public class ESignaturePadView : SignaturePadView
    {
        public Task<byte[]> GetSignatureImageBytesAsync()
        {
            var points = Points.Select(p => new SKPoint((float)p.X, (float)p.Y)).ToArray();
            // The size runs from 0,0 to the largest X and Y, plus the stroke width, plus one
            // pixel. For example, a largest X of 200 with StrokeWidth 3 gives a width of 204. Max
            // throws on an empty point set.
            var info = new SKImageInfo((int)(points.Max(p => p.X) + StrokeWidth) + 1, (int)(points.Max(p => p.Y) + StrokeWidth) + 1);
            using (var surface = SKSurface.Create(info))
            using (var paint = new SKPaint { Color = new SKColor((byte)(StrokeColor.R * 255), (byte)(StrokeColor.G * 255), (byte)(StrokeColor.B * 255)), StrokeWidth = StrokeWidth, IsAntialias = true })
            {
                surface.Canvas.Clear(SKColors.White);
                // Polygon mode draws a line from each point to the next in order, so all points
                // form one connected path.
                surface.Canvas.DrawPoints(SKPointMode.Polygon, points, paint);
                using (var image = surface.Snapshot())
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                    return Task.FromResult(data.ToArray());
            }
        }
    }
}
