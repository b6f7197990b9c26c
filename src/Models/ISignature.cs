/*
 * Holds a signature as a point array, a points string and raw bytes.
 */
namespace Belvevel.Ops.Models
{
    public interface ISignature
    {
        string SignaturePointsString { get; set; }
        Xamarin.Forms.Point[] SignaturePoints { get; set; }
        byte[] Signature { get; set; }
    }
}
