/*
 * Holds a client, the client list row, addresses, counsel and stored signature images, plus the
 * text form that signature points are kept in. Client's SignaturePoints is worked out from
 * SignaturePointsString through SignaturePointText on every read and write, so only the text is
 * stored or serialized.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A client. FullName is Name under the name the requisition rows bind.
    /// </summary>
    public class Client : BaseModel, IContact, ISignature
    {
        public string SocialId { get; set; }
        public string Name { get; set; }
        public string FullName => Name;
        public string UserName { get; set; }
        public string Title { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Sin { get; set; }
        public string MaritalStatus { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string Gender { get; set; }
        public bool Enabled { get; set; }
        public Address Address { get; set; }
        public string DriverLicense { get; set; }
        public string LicensePlate { get; set; }
        public DateTime DateOfLoss { get; set; }
        public string MatterNumber { get; set; }
        public string ClaimNumber { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string ABAdjusterName { get; set; }
        public string BIAdjusterName { get; set; }
        public Counsel OpposingCounsel { get; set; }
        public byte[] Signature { get; set; }
        public string SignaturePointsString { get; set; }
        /// <summary>
        /// Left out of JSON because it is derived from SignaturePointsString, which already carries
        /// the same points.
        /// </summary>
        [JsonIgnore]
        public Point[] SignaturePoints
        {
            // Parses the text again on each read, so changing an element of the returned array
            // does not change the stored text. Assign a whole array to save points.
            get => SignaturePointText.Parse(SignaturePointsString);
            set => SignaturePointsString = SignaturePointText.Format(value);
        }
    }

    /// <summary>
    /// A row of the client list.
    /// </summary>
    public class ClientSearchResult : BaseModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string SocialId { get; set; }
        public bool Enabled { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class Address
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string City { get; set; }
        public Province Province { get; set; }
        public string PostalCode { get; set; }
        public Country Country { get; set; }
    }

    public class Counsel
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A stored signature image.
    /// </summary>
    public class SignatureInfo
    {
        public byte[] Signature { get; set; }
    }

    /// <summary>
    /// Signature points as text: "x,y" pairs separated by spaces, invariant culture. No points is
    /// null text.
    /// </summary>
    static class SignaturePointText
    {
        /// <summary>
        /// Each point becomes "x,y" with invariant formatting, so a decimal separator can never be
        /// a comma that would split the pair. The points (1.5, 2) and (3, 4) give "1.5,2 3,4". An
        /// empty array gives null, the same as no points.
        /// </summary>
        public static string Format(Point[] points) => points == null || points.Length == 0 ? null
            : string.Join(" ", points.Select(p => p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture)));

        /// <summary>
        /// RemoveEmptyEntries lets repeated spaces through. A pair without a comma, or with a part
        /// that is not a number, makes the read throw, and any text after a second comma is
        /// ignored.
        /// </summary>
        public static Point[] Parse(string text) => string.IsNullOrWhiteSpace(text) ? null
            : text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(pair =>
            {
                var xy = pair.Split(',');
                return new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
            }).ToArray();
    }
}
