namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Base of every stored record. Derived models must not hide Id, or the data dictionaries get
    /// the key twice.
    /// </summary>
    public class BaseModel
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// The server's error body.
    /// </summary>
    public class Error : BaseModel
    {
        public string Message { get; set; }
    }
}
