namespace Belvevel.Ops.Models.Profile
{
    /// <summary>One card of the health profile: a value, its category and the category's icon.</summary>
    public class HealthProfile
    {
        public string Category { get; set; }
        public string CategoryValue { get; set; }
        public string ImagePath { get; set; }
    }
}
