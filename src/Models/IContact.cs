/*
 * Declares a contact's read-write data: identity and contact details, an address, and
 * accident-claim details such as vehicle, claim numbers, adjusters and opposing counsel. Gender
 * and MaritalStatus are plain strings here, not the Gender and MaritalStatus enums, so nothing in
 * the type limits them to the enum names. The two dates are non-nullable DateTime values.
 */
using System;
using System.Net.Http;

namespace Belvevel.Ops.Models
{
    public interface IContact
    {
        string SocialId { get; set; }
        string Name { get; set; }
        string Title { get; set; }
        string Email { get; set; }
        string PhoneNumber { get; set; }
        string Sin { get; set; }
        string MaritalStatus { get; set; }
        DateTime DateOfBirth { get; set; }
        string Gender { get; set; }
        bool Enabled { get; set; }
        Address Address { get; set; }
        /// <summary>
        /// Vehicle Information
        /// </summary>
        string DriverLicense { get; set; }
        string LicensePlate { get; set; }
        DateTime DateOfLoss { get; set; }
        string MatterNumber { get; set; }
        string ClaimNumber { get; set; }
        string InsuranceCompanyName { get; set; }
        string ABAdjusterName { get; set; }
        string BIAdjusterName { get; set; }
        Counsel OpposingCounsel { get; set; }
    }
}
