using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Services;

namespace Belvevel.Ops.DataService
{
    /// <summary>
    /// Hands out the one REST service every caller shares.
    /// </summary>
    public class BelvevelDataService
    {
        public static BelvevelDataService Instance { get; } = new BelvevelDataService();
        public IBelvevelRestService RestService => BelvevelRestService.Instance;
    }
}
