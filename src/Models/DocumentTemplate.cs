using System.Collections.Generic;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A kind of requisition that can be started: its prices and the custom fields a new one gets.
    /// </summary>
    public class DocumentTemplate : BaseModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string CategoryId { get; set; }
        public RequisitionType Type { get; set; }
        public decimal Price { get; set; }
        public decimal ProcessingFee { get; set; }
        public List<CustomField> CustomFields { get; set; } = new List<CustomField>();
    }

    /// <summary>
    /// A group of document templates, shown as a tile on the home page.
    /// </summary>
    public class Category : BaseModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// An e-mail built from the named template, its {{Placeholder}} fields filled from ContentFields.
    /// </summary>
    public class TemplateEmailRequest
    {
        public TemplateSearch Template { get; set; }
        public string[] ToAddresses { get; set; }
        public List<CustomFieldBase> ContentFields { get; set; }
    }

    public class AccessInvite : BaseModel
    {
    }
}
