namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Page model of the requisition detail page; the page sets View to itself.
    /// </summary>
    public class RequisitionViewDataModel
    {
        public Requisition Requisition { get; set; }
        public MyFile MyFile { get; set; }
        public Views.Detail.RequisitionDetailPage View { get; set; }
    }
}
