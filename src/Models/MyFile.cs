using System;
using System.Collections.Generic;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A client file: a Word template (Document) with its custom fields, tied to a requisition by
    /// SourceId.
    /// </summary>
    public class MyFile : BaseModel
    {
        public string Name { get; set; }
        public DocumentType Type { get; set; }
        public DocumentStatus Status { get; set; }
        public string ImageUrl { get; set; }
        public string SourceId { get; set; }
        public string CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedById { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public DateTime? SignedDate { get; set; }
        public string CompletedById { get; set; }
        public DateTime? CompletedDate { get; set; }
        public List<CustomField> CustomFields { get; set; } = new List<CustomField>();
        public MyFileDocument Document { get; set; }
    }

    public class MyFileDocument
    {
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string FileType { get; set; }
        public string Base64FileString { get; set; }
    }

    /// <summary>
    /// The flat summary of a file that file searches return.
    /// </summary>
    public class MyFileBase : BaseModel
    {
        public string Name { get; set; }
        public DocumentStatus Status { get; set; }
        public string ImageUrl { get; set; }
        public string SourceId { get; set; }
        public string CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedById { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string FileName { get; set; }
        public long? FileSize { get; set; }
        public string FileType { get; set; }
        public string Base64FileString { get; set; }
        public List<CustomField> CustomFields { get; set; } = new List<CustomField>();
    }

    /// <summary>
    /// Page model of the file page: the file and the values merged into its template.
    /// </summary>
    public class MyFileLoadData
    {
        public MyFile MyFile { get; set; }
        public IDictionary<string, object> DataDictionary { get; set; }
        public Client Client { get; set; }
    }
}
