namespace Belvevel.Ops.AppLayout.Models
{
    /// <summary>
    /// Describes a page to host: PageName is the type path after "Belvevel.Ops.", Model the page's
    /// constructor argument. In pick-list mode ItemSelected gets the chosen item; true closes the
    /// picker.
    /// </summary>
    public class Template : TemplateModel
    {
        public string Name { get; set; }
        public string PageName { get; set; }
        public bool IsPickList { get; set; }
        public ItemSelectedDelegate ItemSelected { get; set; }
        public double? HeightRequest { get; set; }
    }
}
