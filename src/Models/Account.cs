using System;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// The summary an account search returns; GetAccount gives the full Account.
    /// </summary>
    public class AccountBase : BaseModel
    {
        public string CompanyName { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public bool Enabled { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class Account : AccountBase
    {
        public string Number { get; set; }
        public string PhoneNumber { get; set; }
        public Address Address { get; set; }
    }
}
