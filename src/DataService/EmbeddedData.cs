using System.IO;
using Newtonsoft.Json;

namespace Belvevel.Ops.DataService
{
    /// <summary>Reads a data file that ships in the app: a JSON file embedded from this folder.</summary>
    static class EmbeddedData
    {
        public static T Read<T>(string fileName)
        {
            using (var reader = new StreamReader(typeof(EmbeddedData).Assembly.GetManifestResourceStream("Belvevel.Ops.DataService." + fileName)))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
