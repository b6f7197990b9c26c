/*
 * Declares an async call that takes a filename, a content type and a memory stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace Belvevel.Ops.Interfaces
{
    public interface ISave
    {
        Task SaveAndView(string filename, string contentType, MemoryStream stream);
    }
}
