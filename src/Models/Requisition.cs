using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A requisition made from a document template. Setting Client, Account or CreatedBy also sets
    /// its Id field.
    /// </summary>
    public class Requisition : BaseModel
    {
        Client _client;
        Account _account;
        User _createdBy;

        public string Number { get; set; }
        public RequisitionType Type { get; set; }
        public RequisitionStatus Status { get; set; }
        public string TemplateId { get; set; }
        public string ImageUrl { get; set; }
        public DateTime IncidentDate { get; set; }
        public string ClientId { get; set; }
        public Client Client { get => _client; set { _client = value; if (value != null) ClientId = value.Id; } }
        public string AccountId { get; set; }
        public Account Account { get => _account; set { _account = value; if (value != null) AccountId = value.Id; } }
        public string CreatedById { get; set; }
        public User CreatedBy { get => _createdBy; set { _createdBy = value; if (value != null) CreatedById = value.Id; } }
        public DateTime CreatedDate { get; set; }
        public string SubmittedById { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public string ProcessedById { get; set; }
        public DateTime? ProcessedDate { get; set; }
        public string CompletedById { get; set; }
        public DateTime? CompletedDate { get; set; }
        public decimal Price { get; set; }
        public decimal ProcessingFee { get; set; }
        public decimal AdditionalFee { get; set; }
        public List<CustomField> CustomFields { get; set; } = new List<CustomField>();

        /// <summary>
        /// Completed is closed to all; Submitted is closed to its non-admin creator; Processing is
        /// open to admins only. Without a user nothing may be modified.
        /// </summary>
        public bool IsAuthorizedToModify(User user)
        {
            if (user == null)
                return false;
            switch (Status)
            {
                case RequisitionStatus.Completed: return false;
                case RequisitionStatus.Submitted: return user.IsAdmin || CreatedById != user.Id;
                case RequisitionStatus.Processing: return user.IsAdmin;
                default: return true;
            }
        }

        /// <summary>
        /// An unsaved Draft (no Id, no Number) for the signed-in user, with the template's type,
        /// prices and a copy of its custom fields.
        /// </summary>
        public static Requisition CreateNewRequisition(DocumentTemplate template)
        {
            return new Requisition
            {
                TemplateId = template.Id,
                Type = template.Type,
                ImageUrl = template.ImageUrl,
                Price = template.Price,
                ProcessingFee = template.ProcessingFee,
                CreatedBy = App.LoginManager.CurrentUser,
                CreatedDate = DateTime.Now,
                IncidentDate = DateTime.Today,
                CustomFields = template.CustomFields == null ? new List<CustomField>()
                    : JsonConvert.DeserializeObject<List<CustomField>>(JsonConvert.SerializeObject(template.CustomFields))
            };
        }
    }

    /// <summary>
    /// A row of the requisition lists.
    /// </summary>
    public class RequisitionSearchResult : BaseModel
    {
        public string Number { get; set; }
        public RequisitionType Type { get; set; }
        public RequisitionStatus Status { get; set; }
        public DateTime IncidentDate { get; set; }
        public decimal Price { get; set; }
        public string ImageUrl { get; set; }
        public Client Client { get; set; }
        public AccountBase Account { get; set; }
    }
}
