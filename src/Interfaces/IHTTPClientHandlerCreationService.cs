/*
 * Supplies HttpClientHandler instances in two variants, named insecure and default.
 */
using System.Net.Http;

namespace Belvevel.Ops.Interfaces
{
    public interface IHTTPClientHandlerCreationService
    {
        HttpClientHandler GetInsecureHandler();
        HttpClientHandler GetDefaultHandler();
    }
}
