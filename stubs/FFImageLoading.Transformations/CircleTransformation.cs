// Stand-in for FFImageLoading's CircleTransformation (not served here): marks an image as cropped to a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation { }
}
