namespace Belvevel.Models
{
    /// <summary>
    /// A message from the contact form.
    /// </summary>
    public class EmailRequest
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string EmailType { get; set; }
        public string Message { get; set; }
    }
}
